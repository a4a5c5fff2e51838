/*
 * Each enable starts the inherited PlayOnce coroutine and plays the crash sound only if an
 * AudioManager exists with sound on; disabling stops the coroutine.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class CrashEffect : SpriteEffect {
	
	private AudioSource _audioSource;

	void Awake() {
		Prepare();

		_audioSource = GetComponent<AudioSource>();
	}

	public override void Prepare() {
		base.Prepare();

		Initialize ("Crash", "CrashIdle");	
	}
	
	void OnEnable() {
		StartCoroutine(PlayOnce());
		
		if (Manager<AudioManager>.Instance && Manager<AudioManager>.Instance.SoundEnabled)
			_audioSource.Play();
	}

	void OnDisable() {
		StopAllCoroutines();
	}
}
