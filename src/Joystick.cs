using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput {
	/// <summary>
	/// The knob: it follows the drag within movementRange of its stick and turns the offset into the
	/// "Horizontal" and "Vertical" axes, -1 to 1.
	/// </summary>
	public class Joystick : MonoBehaviour {
		public float movementRange = 100;

		public void Drag(Vector2 start, Vector2 current) {
			Vector2 offset = current - start;
			offset.x = Mathf.Clamp(offset.x, -movementRange, movementRange);
			offset.y = Mathf.Clamp(offset.y, -movementRange, movementRange);
			transform.localPosition = offset;
			CrossPlatformInputManager.SetAxis("Horizontal", offset.x / movementRange);
			CrossPlatformInputManager.SetAxis("Vertical", offset.y / movementRange);
		}

		public void OnPointerUp(PointerEventData eventData) {
			transform.localPosition = new Vector3();
			CrossPlatformInputManager.SetAxis("Horizontal", 0);
			CrossPlatformInputManager.SetAxis("Vertical", 0);
		}
	}
}
