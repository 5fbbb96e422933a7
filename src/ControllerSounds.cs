/*
 * Central audio hub for the music and effects channels, reached through the static instance set in
 * Awake, so it can't be used before that Awake has run. Toggle buttons flip a channel's mute and
 * Status, and sliders push their value into the source volume and then match mute to it. Every
 * change is shown on the channel's indicator Image through UpdateAudioStatus. Type.all applies an
 * operation to both channels, but GetAudioSource returns null for it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ControllerSounds : MonoBehaviour {
	public static ControllerSounds instance;
	public enum Type {music, effects, all};
	public AudioController music;
	public AudioController effects;


	private void Awake () {
		instance = this;
	}

	public AudioController GetAudioSource(Type type) {
		if (type == Type.music) {
			return music;
		}
		else if (type == Type.effects) {
			return effects;
		}

		return null;
	}

	/// <summary>
	/// Mute and Status are flipped together, so whatever relation they had before is kept; Type.all
	/// flips both channels.
	/// </summary>
	public void EnableOrDisableAudio(Type type) {

		if (type == Type.music || type == Type.all) {
			music.audioSource.mute = !music.audioSource.mute;
			music.Status = !music.Status;
			UpdateAudioStatus(music);
		}

		if (type == Type.effects || type == Type.all) {
			effects.audioSource.mute = !effects.audioSource.mute;
			effects.Status = !effects.Status;
			UpdateAudioStatus(effects);
		}
	}

	public void UpdateAudioStatus(AudioController controller) {
		// A channel with no bound indicator is skipped. A channel that is on shows white, and one
		// that is off takes Config's colorOn.
		if (controller.Img == null) {
			return;
		}
		Color color = new Color();
		if (controller.Status) {
			color = Color.white;
		}
		else {
			color = Config.instance.colorOn;
		}
		controller.Img.color = color;
	}


	public void UpdateAudioSlider(Type type) {

		if(type == Type.music || type == Type.all) {
			// A missing music slider returns before the effects branch, so with Type.all the
			// effects channel is left unchanged as well.
			if(music.slider == null) {
				return;
			}

			music.audioSource.volume = music.slider.value;

			// A positive volume unmutes a muted source, and a zero volume mutes an unmuted one.
			if (music.audioSource.volume > 0 && music.audioSource.mute == true || music.audioSource.volume == 0 && music.audioSource.mute == false) {
				music.audioSource.mute = !music.audioSource.mute;
			}

			// Status is derived from the matched mute rather than toggled, so it agrees with the
			// volume: a volume of 0 gives mute true and Status false.
			music.Status = !music.audioSource.mute;

			UpdateAudioStatus(music);
		}

		if(type == Type.effects || type == Type.all) {
			if(effects.slider == null) {
				return;
			}

			effects.audioSource.volume = effects.slider.value;

			if (effects.audioSource.volume > 0 && effects.audioSource.mute == true || effects.audioSource.volume == 0 && effects.audioSource.mute == false) {
				effects.audioSource.mute = !effects.audioSource.mute;
			}
			effects.Status = !effects.audioSource.mute;
			UpdateAudioStatus(effects);
		}
	}


	public void PlayClip(Type type, AudioClip clip) {
		if (type == Type.music || type == Type.all) {
			// A muted channel plays nothing, and PlayOneShot layers the clip over whatever is
			// already playing on that source.
			if (!music.audioSource.mute) music.audioSource.PlayOneShot(clip);
		}
		if (type == Type.effects || type == Type.all) {
			if (!effects.audioSource.mute) effects.audioSource.PlayOneShot(clip);
		}
	}


	public void UpdateSlider() {
		// Both sliders must be assigned here, unlike in UpdateAudioSlider, which checks for null.
		music.slider.value = music.audioSource.volume;
		effects.slider.value = effects.audioSource.volume;
	}


}
