/*
 * A collectible that runs when the player's trigger touches it. It hides itself, raises the static
 * OnPickedUp event, adds the squid score when a GameManager exists, and plays a pickup sound.
 */
using UnityEngine;

public class Squid : MonoBehaviour 
{
    public delegate void PickUpAction();

    public static event PickUpAction OnPickedUp;

    private Transform _transform;

    private void Awake()
    {
        _transform = transform;
    }

    public void MissedSquid()
    {
    }

    public void PickUp()
    {
        gameObject.SetActive(false);
        if (OnPickedUp != null)
        {
            OnPickedUp();
        }
        if (Manager<GameManager>.Instance != null)
        {
            Manager<GameManager>.Instance.AddScore(ScoreValues.Squid);
        }

        AudioEntity ae = Manager<AudioManager>.Instance.audioEntity.Spawn<AudioEntity>(_transform.position);
        ae.SetMixerGroup(Manager<AudioManager>.Instance.CollectMixer);

        // Pitch rises 0.1 per fish in the current streak and is clamped to the range 1 to 2, so a
        // streak of 3 gives 1.3 and a streak of 15 gives 2.
        float pitch = Mathf.Clamp(1.0f + Manager<GameManager>.Instance.FishPickupStreak * 0.1f, 1.0f, 2.0f);
        ae.LoadAndPlay(Manager<AudioManager>.Instance.SquidPickupSound, pitch);

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            PickUp();
        }
    }
}
