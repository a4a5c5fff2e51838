using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Pooled sound player: plays one clip where it was spawned, when sound is on, and recycles itself
/// once the clip has finished.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioEntity : MonoBehaviour
{
    private AudioSource _audioSource;
    private float _prefabVolume;

    private void Awake()
    {
        _audioSource = GetComponent<AudioSource>();
        _prefabVolume = _audioSource.volume;
    }

    // Each spawn starts at the prefab's volume, so a caller's SetVolume holds for one sound.
    private void OnEnable()
    {
        _audioSource.volume = _prefabVolume;
    }

    public void SetMixerGroup(AudioMixerGroup group)
    {
        _audioSource.outputAudioMixerGroup = group;
    }

    public void SetVolume(float volume)
    {
        _audioSource.volume = volume;
    }

    public void LoadAndPlay(AudioClip clip, float pitch)
    {
        if (!Manager<AudioManager>.Instance || !Manager<AudioManager>.Instance.SoundEnabled)
        {
            gameObject.Recycle();
            return;
        }
        _audioSource.clip = clip;
        _audioSource.pitch = pitch;
        _audioSource.Play();
        StartCoroutine(RecycleWhenDone());
    }

    private IEnumerator RecycleWhenDone()
    {
        while (_audioSource.isPlaying)
        {
            yield return null;
        }
        gameObject.Recycle();
    }
}
