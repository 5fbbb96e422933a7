using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Settings kept across scenes: the stage the menu sets up, the sound button colour for off, and
/// the settings panel.
/// </summary>
public class Config : MonoBehaviour {
	public static Config instance;
	public Color colorOn;
	public Animator panel;
	// Controls that belong to the menu only, as a stage's maze is laid out for one resolution.
	public GameObject[] menuOnly;

	public int QuestionsPerStage { get; set; }
	public int Difficulty { get; set; }
	public string CurrentOperation { get; set; }

	private void Awake() {
		instance = this;
	}

	/// <summary>
	/// Back to GameController's defaults.
	/// </summary>
	public void ResetStageConfig() {
		QuestionsPerStage = 3;
		Difficulty = 1;
		CurrentOperation = string.Empty;
	}

	public void Open() {
		panel.Play("Open");
		ControllerSounds.instance.UpdateSlider();
	}

	public void EnableOrDisableBtns() {
		foreach (GameObject btn in menuOnly) {
			btn.SetActive(SceneManager.GetActiveScene().name == "Inicial");
		}
	}
}
