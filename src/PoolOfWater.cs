/*
 * A water hazard trigger that acts when the player enters it while still alive. Outside the
 * tutorial it kills the player and starts the player's plunge coroutine toward the pool's
 * position. During the tutorial it instead sets the tutorial pause state and tells the tutorial
 * hand which way to steer, based on which side of x = 0 the pool lies.
 */
using UnityEngine;

public class PoolOfWater : MonoBehaviour 
{
    private Transform _transform;

    private void Awake()
    {
        _transform = transform;
        if(!_transform)
        {
            Debug.LogError("Couldn't get " + gameObject + " transform");
        }
    }

	private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player" && !Manager<GameManager>.Instance.PlayerDead)
        {
            // check to see that we're in the tutorial

            if(Manager<LevelManager>.Instance && Manager<LevelManager>.Instance.IsPlayingTutorial)
            {
                if (!Manager<GameManager>.Instance)
                {
                    Debug.LogError("Couldn't find GameManager instance");
                }

                Manager<GameManager>.Instance.SetPauseState(PauseType.Tutorial);

                float tutorialHorizontal;
                if(_transform.position.x == 0)
                {
                    tutorialHorizontal = 0;
                }
                else
                {
                    // Dividing x by its absolute value gives its sign, so a pool at x = -1.5
                    // yields -2 and one at x = 3 yields 2. The zero branch above avoids dividing
                    // by zero.
                    tutorialHorizontal = (_transform.position.x / Mathf.Abs(_transform.position.x)) * 2.0f;
                }
                Manager<GameManager>.Instance.tutorialHand.CorrectMovement = Manager<LevelManager>.Instance.DetermineTutorialDirection(tutorialHorizontal);
            }
            else
            {
                Manager<GameManager>.Instance.KillPlayer();

                PlayerMovement pm = Manager<GameManager>.Instance.Player.GetComponent<PlayerMovement>();
                // The coroutine runs on this pool's MonoBehaviour, so it stops if the pool is
                // disabled or destroyed.
                StartCoroutine(pm.PlungeIntoWater(_transform.position));
            }
        }
    }
}
