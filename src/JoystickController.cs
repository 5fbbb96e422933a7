/*
 * Floating on-screen joystick. A press moves the stick (the first child) to the touch point, a
 * drag passes the start and current positions to the nested Joystick, and a release returns the
 * stick to the position it held at Start and forwards the release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using UnityStandardAssets.CrossPlatformInput;

public class JoystickController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler {
	private Transform joystick;
	private Vector2 restPosition;
	private Vector2 startPosition;
	private Vector2 currentPosition;

	private void Awake() {
		joystick = transform.GetChild(0);
	}

	void Start () {
		restPosition = joystick.position;
	}

	public void OnPointerDown(PointerEventData eventData) {
		joystick.position = eventData.position;
		startPosition = eventData.position;
	}

	public void OnPointerUp(PointerEventData eventData) {
		joystick.position = restPosition;
		joystick.GetChild(0).GetComponent<Joystick>().OnPointerUp(eventData);
	}

	public void OnDrag(PointerEventData eventData) {
		currentPosition = eventData.position;
		joystick.GetChild(0).GetComponent<Joystick>().Drag(startPosition, currentPosition);
	}
}
