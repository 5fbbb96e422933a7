using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Fades the screen out, then loads the next scene.
/// </summary>
public class Fade : MonoBehaviour {
	public static Fade Instance;
	private Animator anim;
	private string scene;

	private void Awake() {
		Instance = this;
		anim = GetComponent<Animator>();
	}

	public void FadeOut(string scene) {
		this.scene = scene;
		anim.Play("FadeOut");
		Invoke("LoadScene", 0.5f);
	}

	private void LoadScene() {
		SceneManager.LoadScene(scene);
		anim.Play("FadeIn");
	}
}
