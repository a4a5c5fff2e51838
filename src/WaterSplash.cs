/*
 * A SpriteEffect that plays WaterSplash once each time it is enabled, with WaterIdle as its
 * default state. It also plays its AudioSource when sound is enabled. Awake calls Prepare and
 * caches the AudioSource, and OnDisable stops PlayOnce so a disabled splash is not recycled
 * mid-animation.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class WaterSplash : SpriteEffect 
{
    private AudioSource _audioSource;

    private void Awake()
    {
        Prepare();
        _audioSource = GetComponent<AudioSource>();
    }

    public override void Prepare()
    {
        base.Prepare();
        Initialize(
            "WaterSplash",
            "WaterIdle"
            );
    }

    private void OnEnable()
    {
        StartCoroutine(PlayOnce());
        if (!Manager<AudioManager>.Instance || !Manager<AudioManager>.Instance.SoundEnabled)
        {
            return;
        }
        _audioSource.Play();
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }
}
