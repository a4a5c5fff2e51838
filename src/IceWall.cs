/*
 * Reacts to the player touching this wall. During the tutorial it pauses the game and tells the
 * tutorial hand which move to make, based on the wall's side of x 0. Otherwise it kills the player
 * and starts a crash at the first contact point.
 */
using UnityEngine;

public class IceWall : MonoBehaviour {

	private Transform _transform;

	// Use this for initialization
	public void Awake () {
			_transform = GetComponent<Transform>();
			
			if (!_transform) {
					Debug.LogError ("Couldn't get " + gameObject.ToString() + " transform");
			}
	}
	
	void OnCollisionEnter2D ( Collision2D coll ) {
			if (coll.gameObject.tag == "Player") {
					
					if (Manager<LevelManager>.Instance && Manager<LevelManager>.Instance.IsPlayingTutorial ) {
							
							if (!Manager<GameManager>.Instance) {
									Debug.LogError ("Couldn't find GameManager instance");
							}
							
							Manager<GameManager>.Instance.SetPauseState (PauseType.Tutorial);
							
							// Gives ±2 depending on the wall's side of x 0, e.g. a wall at x -3.5
							// gives -2. A wall at exactly x 0 passes 0.
							float direction = transform.position.x == 0 ? 0 : ((transform.position.x / Mathf.Abs(transform.position.x)) * 2f );
							Manager<GameManager>.Instance.tutorialHand.CorrectMovement = Manager<LevelManager>.Instance.DetermineTutorialDirection( direction );
							
					} else {
							Manager<GameManager>.Instance.KillPlayer ();
							PlayerMovement player = Manager<GameManager>.Instance.Player.GetComponent<PlayerMovement>();
							// The crash coroutine runs on this wall's component and executes up to
							// its first yield before the next line, so the rotation reset comes
							// after that first step.
							StartCoroutine( player.CrashInto( coll.contacts[0].point ));
							player.MyTransform.rotation = Quaternion.identity;
					}
			}
	}
}
