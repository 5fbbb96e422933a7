/*
 * Stage setup screen that reads the operation toggle, the difficulty dropdown and the
 * questions-per-stage slider, stores them on Config, and then fades to the Main scene. Start
 * resets Config's stage settings and refreshes the slider label. The start box animates open only
 * while some operation toggle is on.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class ControllerStages : MonoBehaviour {
	public static ControllerStages instance;
	public ToggleGroup toggles;
	public Dropdown dropdownDifficulty;
	public Slider sliderQuestionsPerStage;
	public Animator box;

	private void Awake() {
		instance = this;
	}

	void Start () {
		Config.instance.EnableOrDisableBtns();
		Config.instance.ResetStageConfig();
		UpdateTextQuestion();
	}

	public void CheckConditionToActiveStartButton() {
		if(toggles.AnyTogglesOn()) {
            box.Play("OpenStart");
        }
        else {
            box.Play("CloseStart");
        }
	}

	public void UpdateTextQuestion() {
		sliderQuestionsPerStage.transform.GetChild(0).GetComponent<Text>().text = sliderQuestionsPerStage.value.ToString();
	}

	private int GetQuestionPerStage() {
		return (int)sliderQuestionsPerStage.value;
	}

	private string GetOperation() {
		// The operation symbol is the Text on the second child of the first active toggle;
		// GameController compares it with "x", "÷" and "+".
		return toggles.ActiveToggles().FirstOrDefault().transform.GetChild(1).GetComponent<Text>().text;
	}

	private int GetDifficulty() {
		// Dropdown index 0 maps to difficulty 1, the smallest operand range.
		return dropdownDifficulty.value + 1;
	}

	public void StartGame() {
		Config.instance.QuestionsPerStage = GetQuestionPerStage();
		Config.instance.Difficulty = GetDifficulty();
		Config.instance.CurrentOperation = GetOperation();
		Fade.Instance.FadeOut("Main");
	}
}
