using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One sound channel: its source, its volume slider and the button image that shows whether it is
/// on. Status starts true, sound on.
/// </summary>
[Serializable]
public class AudioController {
	public AudioSource audioSource;
	public Slider slider;
	public Image Img;
	public bool Status = true;
}
