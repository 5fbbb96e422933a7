/*
 * Keeps one persistent copy per object name across scene loads and destroys any later duplicate.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour {

	private void Awake() {
		GameObject obj = GameObject.Find(gameObject.name);

		if (obj != null && obj != gameObject) Destroy(gameObject);
		else DontDestroyOnLoad(gameObject);
	}

}
