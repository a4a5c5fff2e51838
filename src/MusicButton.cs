/*
 * Shows the music setting as one of two sprites on this object's Image, refreshing after each
 * toggle it forwards to the AudioManager.
 */
using UnityEngine;

public class MusicButton : MonoBehaviour {
	public Sprite MusicOnImage;
	public Sprite MusicOffImage;
	
	private UnityEngine.UI.Image image;
	
	private void Awake () {
		image = GetComponent<UnityEngine.UI.Image>();
		RefreshState();
	}

	public void ToggleMusic(){
		Manager<AudioManager>.Instance.ToggleMusic();
		RefreshState();
	}

	public void RefreshState(){
		if (PlayerPrefs.HasKey("MusicEnabled")) {
			bool MusicEnabled = (PlayerPrefs.GetInt("MusicEnabled") != 0);
			
			if (MusicEnabled) {
				image.sprite = MusicOnImage;
			} else {
				image.sprite = MusicOffImage;
			}
			
		} else {
			// A missing key turns music on, which stores 1 and starts the camera's music, but the
			// sprite only updates on the next refresh.
			Debug.Log("Didn't find MusicEnabled info");
			Manager<AudioManager>.Instance.MusicEnabled = true;
		}
	}
}
