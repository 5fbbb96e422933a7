/*
 * Plays a set clip on a sound channel through ControllerSounds, either at Start when playOnStart
 * is set or whenever Play is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayClip : MonoBehaviour {
	public ControllerSounds.Type type;
	public AudioClip clip;
	public bool playOnStart;

	private void Start () {
		if (playOnStart) ControllerSounds.instance.PlayClip(type, clip);
	}
	
	public void Play () {
		ControllerSounds.instance.PlayClip(type, clip);
	}
}
