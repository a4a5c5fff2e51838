using System.Collections;
using UnityEngine;

/// <summary>
/// Runs the player forward, eases it into its target lane and keeps the main camera ahead of it.
/// Also plays out a crash, a plunge into water and a respawn.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    public float ForwardSpeed;
    public float LaneChangeSpeed = 10f;
    public float CameraDistance = 3f;

    [HideInInspector]
    public float SpeedMultiplier = 1f;
    [HideInInspector]
    public float TargetLane;
    [HideInInspector]
    public Transform MyTransform;

    private SpriteRenderer _sr;

    // Seconds between a death and the moment the player can respawn or the run ends.
    private const float DeathDelay = 1f;
    // Lanes are 2 units apart, at x -2, 0 and 2.
    private const float LaneWidth = 2f;

    private void Awake()
    {
        MyTransform = transform;
        _sr = GetComponent<SpriteRenderer>();
        TargetLane = MyTransform.position.x;
    }

    private void Update()
    {
        if (!Manager<GameManager>.Instance || Manager<GameManager>.Instance.IsPaused || Manager<GameManager>.Instance.PlayerDead)
        {
            return;
        }
        Vector3 pos = MyTransform.position;
        pos.y += ForwardSpeed * SpeedMultiplier * Time.deltaTime;
        pos.x = Mathf.Lerp(pos.x, TargetLane, LaneChangeSpeed * Time.deltaTime);
        MyTransform.position = pos;

        Transform cam = Camera.main.transform;
        cam.position = new Vector3(cam.position.x, pos.y + CameraDistance, cam.position.z);
    }

    public void MoveLeft()
    {
        ChangeLane(-LaneWidth);
    }

    public void MoveRight()
    {
        ChangeLane(LaneWidth);
    }

    private void ChangeLane(float offset)
    {
        TargetLane = Mathf.Clamp(TargetLane + offset, -LaneWidth, LaneWidth);
        PlaySound(Manager<AudioManager>.Instance.PlayerMovementSound);
    }

    private void PlaySound(AudioClip clip)
    {
        AudioEntity ae = Manager<AudioManager>.Instance.audioEntity.Spawn(MyTransform.position);
        ae.SetMixerGroup(Manager<AudioManager>.Instance.SoundMixer);
        ae.LoadAndPlay(clip, 1f);
    }

    public IEnumerator CrashInto(Vector2 point)
    {
        Manager<EffectsManager>.Instance.CrashEffect.Spawn(point);
        PlaySound(Manager<AudioManager>.Instance.CrashedDashWobble);
        yield return new WaitForSeconds(DeathDelay);
        Manager<GameManager>.Instance.WaitingForRespawn = true;
    }

    public IEnumerator PlungeIntoWater(Vector3 water)
    {
        Manager<EffectsManager>.Instance.WaterSplashEffect.Spawn(MyTransform.position);
        _sr.enabled = false;
        yield return new WaitForSeconds(DeathDelay);
        Manager<GameManager>.Instance.WaitingForRespawn = true;
    }

    public IEnumerator RespawnAt(Vector3 point)
    {
        MyTransform.position = new Vector3(point.x, point.y, MyTransform.position.z);
        TargetLane = point.x;
        _sr.enabled = true;
        GetComponent<Collider2D>().enabled = true;
        GameObject sparkle = Manager<EffectsManager>.Instance.SparkleEffect.Spawn(MyTransform.position);
        Manager<GameManager>.Instance.PlayerDead = false;
        if (Manager<AudioManager>.Instance.MusicEnabled)
        {
            Camera.main.GetComponent<AudioSource>().Play();
        }
        // The sparkle burst goes back to its pool once it has played.
        yield return new WaitForSeconds(DeathDelay);
        sparkle.Recycle();
    }
}
