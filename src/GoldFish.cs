/*
 * A collectible that, when a collider tagged Player enters its trigger, hides itself, raises the
 * static pickup event, credits the game manager and plays a pickup sound at its position.
 */
using UnityEngine;

public class GoldFish : MonoBehaviour {

	public delegate void PickUpAction();
	public static event PickUpAction OnPickedUp;
	public static int ScoreValue = 10;

	Transform _transform;

	void Awake() {
		// Cached so PickUp can spawn the sound at this position.
		_transform = transform;
	}

	public void PickUp() {

		gameObject.SetActive (false);

		// The event is null with no subscribers, and invoking it then would throw.
		if( OnPickedUp != null) {
			OnPickedUp();
		}

		Manager<GameManager>.Instance.AddGoldenFish ();
		AudioEntity entity = Manager<AudioManager>.Instance.audioEntity.Spawn<AudioEntity>(_transform.position);
		entity.SetMixerGroup(Manager<AudioManager>.Instance.CollectMixer); 
		entity.LoadAndPlay(Manager<AudioManager>.Instance.GoldFishPickupSound, 1f);
	}

	void OnTriggerEnter2D(Collider2D other){

		if(other.gameObject.tag == "Player"){
			PickUp();
		}

	}

}
