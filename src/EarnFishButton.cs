/*
 * Lets the player watch an ad to earn a golden fish. The button hides itself whenever GameManager
 * says no fish can be earned now. A fully watched ad awards the fish, records the local time in
 * LastFishEarned and checks visibility again.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class EarnFishButton : MonoBehaviour {

	private static Action<ShowResult> aa;
	
	

	// Use this for initialization
	void Awake () {
	
	}
	
	void Start () {
		if (Manager<GameManager>.Instance) {
			gameObject.SetActive(Manager<GameManager>.Instance.CanEarnFish());
		}
	}

	public void EarnFish() {
		var options = new ShowOptions ();
		options.pause = true;
		// Only ShowResult.Finished rewards. Skipped and Failed do nothing, so the button stays as
		// it was.
		options.resultCallback = result => {
			if (result == ShowResult.Finished) {
				Manager<GameManager>.Instance.AddGoldenFish ();
				
				if (Manager<GameManager>.Instance) {
					Manager<GameManager>.Instance.LastFishEarned = DateTime.Now;
					gameObject.SetActive(Manager<GameManager>.Instance.CanEarnFish());
				}
				
			} else if (result == ShowResult.Skipped) {
			} else if (result == ShowResult.Failed) {
			}
		};

		Advertisement.Show (null, options);

		// Visibility is rechecked right after Show, and again in the result callback, which may run later.
		if (Manager<GameManager>.Instance) {
			gameObject.SetActive(Manager<GameManager>.Instance.CanEarnFish());
		}
	}
}
