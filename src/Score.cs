/*
 * Keeps a score clamped at zero and shows it in a Text that pops to 1.5× scale on each change,
 * then eases back.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour 
{
	public Text textScore;

	private int amount;

	void Update()
	{
		textScore.transform.localScale = Vector3.Lerp(textScore.transform.localScale, Vector3.one, Time.deltaTime * 3);
	}

	void RefreshText()
	{
		// The clamp changes the stored value: removing 10 from 3 leaves 0, not -7.
		if(amount < 0)
			amount = 0;

		textScore.text = amount.ToString();

		// Representa o salto de escala
		textScore.transform.localScale = Vector3.one * 1.5f;
	}

	public void SetScore(int value)
	{
		amount = value;
		RefreshText();
	}

	public void AddScore(int value)
	{
		amount += value;
		RefreshText();
	}

	public void RemoveScore(int value)
	{
		amount -= value;
		RefreshText();
	}

	public int GetScoreAmount()
	{
		return amount;
	}
}
