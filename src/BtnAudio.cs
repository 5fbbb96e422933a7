using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class BtnAudio : MonoBehaviour {
	public ControllerSounds.Type type;
	private Image img;

	void Start () {
		img = GetComponent<Image>();
		// Only the first button of a type binds its Image as that channel's status indicator, and
		// later buttons leave it alone. Type.all has no single channel, so it binds none.
		if(ControllerSounds.instance.GetAudioSource(type) != null && ControllerSounds.instance.GetAudioSource(type).Img == null) {
			ControllerSounds.instance.GetAudioSource(type).Img = img;
			ControllerSounds.instance.UpdateAudioStatus(ControllerSounds.instance.GetAudioSource(type));
		}

		// Clears every listener, including ones set in the Inspector, so a click toggles exactly
		// once.
		GetComponent<Button>().onClick.RemoveAllListeners();


		if (type == ControllerSounds.Type.music) {

			GetComponent<Button>().onClick.AddListener(() => {
				ControllerSounds.instance.EnableOrDisableAudio(ControllerSounds.Type.music);
			}); 
		}
		else if(type == ControllerSounds.Type.effects) {
			GetComponent<Button>().onClick.AddListener(() => {
				ControllerSounds.instance.EnableOrDisableAudio(ControllerSounds.Type.effects);
			}); 
		}
		else {
			GetComponent<Button>().onClick.AddListener(() => {
				ControllerSounds.instance.EnableOrDisableAudio(type);
			}); 
		}

		// The slider sync runs only while music volume is nonzero.
		if(ControllerSounds.instance.music.audioSource.volume != 0) {
			UpdateSlider();
		}

	}

	public void UpdateSlider() {
		ControllerSounds.instance.UpdateAudioSlider(type);
	}
}
