/*
 * Keeps the music and sound on/off settings in PlayerPrefs under "MusicEnabled" and "SoundEnabled"
 * (1 on, 0 off), alongside mixer groups and clips set in the Inspector. Awake writes 1 for a
 * missing key, so a fresh install starts with both on. A key that is already present is passed
 * back through its property, which for music also starts or stops the main camera's AudioSource.
 * Each toggle reads the current value and writes its opposite.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : Manager<AudioManager> {

	public AudioMixer Mixer;
	public AudioMixerGroup MusicMixer;
	public AudioMixerGroup SoundMixer;
	public AudioMixerGroup CollectMixer;
	
	public AudioEntity audioEntity;
	
	public AudioClip FishPickupSound;
	public AudioClip RottenFishPickupSound;
	public AudioClip SquidPickupSound;
	public AudioClip GoldFishPickupSound;
    public AudioClip PlayerMovementSound;
	public AudioClip CrashedDashWobble;
	
    public AudioClip[] WaterAmbient;
    public AudioClip[] WindAmbient;
	public AudioClip[] SealSounds;
	
	public bool MusicEnabled{
		get {
				// A missing key reads as off and logs an error, so a toggle made before Awake has
				// stored the key turns the setting on.
				if (PlayerPrefs.HasKey ("MusicEnabled")) {
						return PlayerPrefs.GetInt ("MusicEnabled") != 0;
				} else {
						Debug.LogError ("Missing music info from player prefs!");
						return false;
				}
		}
		
		set {
			if (value){
				
					PlayerPrefs.SetInt("MusicEnabled", 1);
					
					AudioSource mus = Camera.main.GetComponent<AudioSource>();
					
					if (mus != null) {
							mus.Play();
					}
					
				} else {
					
					PlayerPrefs.SetInt("MusicEnabled", 0);
					
					AudioSource mus = Camera.main.GetComponent<AudioSource>();
				
					if (mus != null) {
							mus.Stop ();
					}
				}
		}
	}
	
	public bool SoundEnabled{
			get{
					if (PlayerPrefs.HasKey ("SoundEnabled")) {
							
							return PlayerPrefs.GetInt ("SoundEnabled") != 0;
							
					} else {
							Debug.LogError ("Missing music info from player prefs!");
							return false;
					}
			}

			set {
					if (value) {
							PlayerPrefs.SetInt ("SoundEnabled", 1);
					} else {
							PlayerPrefs.SetInt ("SoundEnabled", 0);
					}
			}
	}

	public void ToggleSound(){
		SoundEnabled = !SoundEnabled;
	}

	public void ToggleMusic(){
		MusicEnabled = !MusicEnabled;
	}

	public override void Awake(){
		base.Awake ();
		
		if (PlayerPrefs.HasKey ("SoundEnabled")) {
			SoundEnabled = (PlayerPrefs.GetInt ("SoundEnabled") != 0);
		} else {
			PlayerPrefs.SetInt ("SoundEnabled", 1);
		}
		
		if (PlayerPrefs.HasKey ("MusicEnabled")) {
			MusicEnabled = (PlayerPrefs.GetInt ("MusicEnabled") != 0);
		} else {
			PlayerPrefs.SetInt ("MusicEnabled", 1);
		}
	}
}
