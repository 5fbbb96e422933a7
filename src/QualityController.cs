/*
 * Sets the fullscreen resolution from a dropdown, scaled from the resolution read at Start: option
 * 0 keeps it, option 1 scales it to 75% and option 2 to 50%, and any other option falls back to
 * full.
 */
using UnityEngine;
using UnityEngine.UI;

public class QualityController : MonoBehaviour {
	private Dropdown dropdown;
	private Vector2 startRes;

	private void Awake () {
		dropdown = GetComponent<Dropdown>();
	}

	private void Start () {
		startRes = new Vector2 (Screen.currentResolution.width, Screen.currentResolution.height);
	}
	
	public void ApplyResolution() {
		switch(dropdown.value) {
			case 0:
				Screen.SetResolution((int)startRes.x, (int)startRes.y, true);
				break;
			case 1:
				// Example: 1920×1080 at 75% becomes 1440×810, with the cast truncating any
				// fraction.
				Screen.SetResolution((int)(startRes.x*0.75f), (int)(startRes.y * 0.75f), true);
				break;
			case 2:
				Screen.SetResolution((int)(startRes.x * 0.5f), (int)(startRes.y * 0.5f), true);
				break;
			default:
				Screen.SetResolution((int)startRes.x, (int)startRes.y, true);
				break;
		}
	}
}
