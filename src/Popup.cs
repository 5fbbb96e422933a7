/*
 * Shows an animated end-of-stage message chosen by PopupType, and on close fades out to the
 * "Inicial" scene via Fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup : MonoBehaviour {

	public enum PopupType
	{
		NextStage,
		LostStage
	}

	[Multiline]
	public string messageNextStage;
	[Multiline]
	public string messageLostStage;

	public Text textMessage;

	private Animator anim;

	void Awake()
	{
		anim = GetComponent<Animator>();
	}


	public void Open(PopupType type, int score)
	{
		switch (type)
		{
			case PopupType.NextStage:
				// Every "#score" token in the next-stage text is replaced by the score, for
				// example 120.
				textMessage.text = messageNextStage.Replace("#score", score.ToString());
				break;
			case PopupType.LostStage:
				textMessage.text = messageLostStage;
				break;
		}

		anim.Play("Show");
	}

	public void Close()
	{
		Fade.Instance.FadeOut("Inicial");
	}
}
