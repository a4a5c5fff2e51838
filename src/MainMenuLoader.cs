/*
 * Routes scene startup: in StartScene with a GameManager it waits three seconds, then loads
 * MainMenu, while the listed scenes opened without a GameManager switch to StartScene.
 */
using UnityEngine;
using System.Collections;

public class MainMenuLoader : MonoBehaviour {

		// Use this for initialization
		void Start () {
				if (Manager<GameManager>.Instance && Application.loadedLevelName == "StartScene") {
						StartCoroutine( "ShowLormeLorLogo" );
				} else if (!Manager<GameManager>.Instance) {
						if (Application.loadedLevelName == "Endless" || Application.loadedLevelName == "ChunkEditor" || Application.loadedLevelName == "MainMenu" || Application.loadedLevelName == "TestScene" )
								Application.LoadLevel ("StartScene");
				}
		}
	
		public IEnumerator ShowLormeLorLogo(){
				yield return new WaitForSeconds (3);
				Application.LoadLevel ("MainMenu");
				yield return null;
		}
	
		public void LoadMainMenu(){
				// Stops the pending timed load so MainMenu is not requested a second time.
				StopAllCoroutines ();
				Application.LoadLevel ("MainMenu");
		}
}
