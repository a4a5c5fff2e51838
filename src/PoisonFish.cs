/*
 * A pickup that runs when the player's trigger touches it. It hides itself, raises the static
 * OnPickedUp event, replaces the player's status effects with a five-second PlayerStatusHurry, and
 * plays the rotten-fish sound at its position.
 */
using UnityEngine;

public class PoisonFish : MonoBehaviour
{
    public delegate void PickUpAction();

    public static event PickUpAction OnPickedUp;

    public static int ScoreValue = 10;

    private Transform _transform;

    private void Awake()
    {
        _transform = transform;
    }

    public void PickUp()
    {
        // Deactivating first means this object gets no further trigger calls while the pickup is
        // handled.
        gameObject.SetActive(false);
        if (OnPickedUp != null)
        {
            OnPickedUp();
        }
        Manager<GameManager>.Instance.playerStatus.ClearAllStatusEffects(Manager<GameManager>.Instance.Player);
        Manager<GameManager>.Instance.playerStatus.AddStatusEffect(new PlayerStatusHurry(5f));

        AudioEntity ae = Manager<AudioManager>.Instance.audioEntity.Spawn<AudioEntity>(_transform.position);
        ae.SetMixerGroup(Manager<AudioManager>.Instance.CollectMixer);
        ae.LoadAndPlay(Manager<AudioManager>.Instance.RottenFishPickupSound, 1f);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            PickUp();
        }
    }
}
