/*
 * Makes the attached button open the shared Config instance when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class BtnConfig : MonoBehaviour {
	

	private void Awake() {
		GetComponent<Button>().onClick.AddListener(() => {
			Open();
		});
	}

	public void Open() {
		Config.instance.Open();
	}
}
