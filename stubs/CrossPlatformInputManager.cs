// Stand-in for CrossPlatformInputManager of Unity's Standard Assets (outside code): named virtual axes.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput {
	public static class CrossPlatformInputManager {
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		/// <summary>0 for an axis never set.</summary>
		public static float GetAxis(string name) {
			return axes.TryGetValue(name, out float value) ? value : 0;
		}

		public static void SetAxis(string name, float value) {
			axes[name] = value;
		}

		internal static void Reset() {
			axes.Clear();
		}
	}
}
