/*
 * Opens or closes the pause menu, ignoring presses while the player is dead, during a tutorial
 * pause, or while the menu is still sliding, so a tap mid-slide cannot reverse it.
 */
using UnityEngine;


public class PauseButton : MonoBehaviour {

	public GameObject PauseMenuGO;
	private PauseMenu _pauseMenuScript;

	// Use this for initialization
	void Start () {
		_pauseMenuScript = PauseMenuGO.GetComponent<PauseMenu>();
	}
	
	public void TogglePause(){
			
			if (Manager<GameManager>.Instance.PlayerDead || Manager<GameManager>.Instance.PauseState == PauseType.Tutorial) {
					return;
			}
			
			if (!_pauseMenuScript.Moving) {
					if (_pauseMenuScript.Showing) {
							_pauseMenuScript.Hide ();
					} else {
							_pauseMenuScript.Show ();
					}
			}
	}
}
