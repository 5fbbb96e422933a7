// Stand-in for Unity's audio, animation, 2D physics and screen (UnityEngine): records what the scripts
// set and play; nothing is heard, drawn or simulated beyond that.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class AudioClip : Object {
		public string name;

		public AudioClip(string name) {
			this.name = name;
		}
	}

	public class AudioSource : Behaviour {
		public bool mute;
		public float volume = 1;
		/// <summary>Every clip PlayOneShot was given, in order.</summary>
		public readonly List<AudioClip> played = new List<AudioClip>();

		public void PlayOneShot(AudioClip clip) {
			played.Add(clip);
		}
	}

	/// <summary>Keeps the state played. A state's clip may call a method of the object's scripts at its end.</summary>
	public class Animator : Behaviour {
		public string state = "";
		public Dictionary<string, string> clipEnds = new Dictionary<string, string>();
		public float clipLength = 0.5f;

		public void Play(string stateName) {
			state = stateName;
			if (!clipEnds.TryGetValue(stateName, out string method)) return;
			foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>()) {
				behaviour.Invoke(method, clipLength);
			}
		}
	}

	public class Rigidbody2D : Component {
		public void MovePosition(Vector2 position) {
			transform.position = position;
		}
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);

		internal bool Overlaps(BoxCollider2D other) {
			Vector3 a = transform.position, b = other.transform.position;
			return System.Math.Abs(a.x - b.x) * 2 < size.x + other.size.x && System.Math.Abs(a.y - b.y) * 2 < size.y + other.size.y;
		}
	}

	public struct Resolution {
		public int width, height;
	}

	public static class Screen {
		public static Resolution currentResolution = new Resolution { width = 1920, height = 1080 };
		public static int width, height;
		public static bool fullScreen;

		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}
}
