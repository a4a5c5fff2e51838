/*
 * Shows the sound setting as one of two sprites on this object's Image, refreshing after each
 * toggle it forwards to the AudioManager.
 */
using UnityEngine;

public class SoundButton : MonoBehaviour {

	public Sprite SoundOnImage;
	public Sprite SoundOffImage;
	
	UnityEngine.UI.Image image;
	
	void Awake () {
		image = GetComponent<UnityEngine.UI.Image>();
		RefreshState();
	}
	
	public void ToggleSound(){
		Manager<AudioManager>.Instance.ToggleSound();
		RefreshState();
	}

	public void RefreshState(){
		if (PlayerPrefs.HasKey("SoundEnabled")) {
			bool SoundEnabled = (PlayerPrefs.GetInt("SoundEnabled") != 0);
			
			if (SoundEnabled) {
				image.sprite = SoundOnImage;
			} else {
				image.sprite = SoundOffImage;
			}
			
		} else {
			// A missing key stores sound as on, but the sprite only updates on the next refresh.
			Debug.Log("Didn't find SoundEnabled info");
			Manager<AudioManager>.Instance.SoundEnabled = true;
		}
	}
}
