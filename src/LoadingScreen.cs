/*
 * Awake hands this GameObject to GameManager, so a GameManager instance must already exist.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour {

	void Awake() {
		Debug.Log ("Does Awake run?");
		
		Manager<GameManager>.Instance.RegisterLoadingScreenTransform(gameObject);
	}

	void OnLevelWasLoaded(int level) {
		Debug.Log ("Does OnLevelWasLoaded run?");
	}
}
