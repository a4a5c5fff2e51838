/*
 * Quits the application only from the MainMenu scene; elsewhere nothing happens.
 */
using UnityEngine;

public class QuitButton : MonoBehaviour {
		
		public void QuitGame () {
				if (Application.loadedLevelName == "MainMenu") {
						Application.Quit ();
				}
			
		}
}
