/*
 * Starts the Endless scene through the GameManager, unless it is already loaded.
 */
using UnityEngine;

public class PlayButton : MonoBehaviour {

	public void StartGame () {
			if (Application.loadedLevelName != "Endless") {
				Manager<GameManager>.Instance.LoadLevel( "Endless" );
			}
	}
}
