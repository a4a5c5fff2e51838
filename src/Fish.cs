/*
 * Runs a collectible fish. Each frame it checks whether the fish has fallen below the value
 * IxveLio.GetCameraBottomYCoord gives for the main camera; if so, it deactivates and raises
 * OnMissedFish. Touching a "Player"-tagged collider deactivates it, raises OnPickedUp, adds 10
 * points and plays a pickup sound whose pitch rises with the streak.
 */
using UnityEngine;

struct ScoreValues {
	public static int Fish = 10;
	public static int Squid = 100;
	public static int GoldFish = 50;
}

public class Fish : MonoBehaviour {

	public delegate void PickUpAction();
	public delegate void MissedFishAction();

	public static event PickUpAction OnPickedUp;
	public static event MissedFishAction OnMissedFish;

	private Transform _transform;
	private GameObject _self;

	void Awake() {
		_transform = transform;
		_self = gameObject;
	}

	void Update() {
		if (IxveLio.GetCameraBottomYCoord(Camera.main) > _transform.position.y) {
			// Deactivating stops Update, so the miss fires once per activation.
			MissedFish();
		}
	}
	
	public void MissedFish() {
		_self.SetActive(false);
		if (OnMissedFish != null)
			OnMissedFish();
	}

	public void PickUp() {
		gameObject.SetActive(false);

		if (OnPickedUp != null)
			OnPickedUp();

		if (Manager<GameManager>.Instance != null)
			Manager<GameManager>.Instance.AddScore(ScoreValues.Fish);
		
		AudioEntity fishPickupAudio = Manager<AudioManager>.Instance.audioEntity.Spawn (_transform.position);
		fishPickupAudio.SetMixerGroup(Manager<AudioManager>.Instance.CollectMixer);
		fishPickupAudio.SetVolume(1f);
		
		// Pitch is 1 + streak * 0.1, clamped to between 1 and 2. A streak of 0 gives 1.0, 5 gives
		// 1.5, and 12 gives 2.2, which is cut to 2.0.
		float scorePitch = Mathf.Clamp(1f + Manager<GameManager>.Instance.FishPickupStreak * 0.1f, 1f, 2f);
		fishPickupAudio.LoadAndPlay(Manager<AudioManager>.Instance.FishPickupSound, scorePitch);		
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject.tag == "Player") {
			PickUp();
		} else {
			Debug.Log ("Collided with something else!");
		}
	}
}
