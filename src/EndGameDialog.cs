/*
 * Shows the end-of-game panel. It parks the panel off-screen at y 1050 on Start, and Show brings
 * it to y 0. Show decides whether a new high score was reached, saves it to PlayerPrefs and plays
 * a sound for it. It then resizes the panel for the earn-fish and high-score rows and writes the
 * score. Start must run before Show, because it caches the transforms and audio source.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndGameDialog : MonoBehaviour {

	public Text scoreCounter;
	public GameObject EarnGo;
	public GameObject HighscoreGo;
	public GameObject DivGo;
	
	private RectTransform _divTransform;
	private RectTransform _rt;
	private AudioSource _audioSource;

	void Start() {
		_audioSource = GetComponent<AudioSource>();
		_rt = GetComponent<RectTransform>() ;
		_divTransform = DivGo.GetComponent<RectTransform>();
		Hide();
	}

	public void Show() {
		_rt.anchoredPosition = new Vector2(_rt.anchoredPosition.x, 0);
		
		bool ShowEarnButton = Manager<GameManager>.Instance.CanEarnFish();
		bool ShowHighScoreText = false;
		
		// if this is a new high schore, show notification in addition to score
		if (PlayerPrefs.HasKey("HighScore")) {
			// Loads the saved best into GameManager before comparing, so HighScore matches
			// storage.
			Manager<GameManager>.Instance.HighScore = PlayerPrefs.GetInt("HighScore");
			
			// The check is strictly greater, so tying the saved best shows no notice. For example,
			// a saved best of 120 with a score of 120 shows nothing, and a score of 130 saves and
			// announces.
			if (Manager<GameManager>.Instance.Score > Manager<GameManager>.Instance.HighScore) {
				PlayerPrefs.SetInt("HighScore", Manager<GameManager>.Instance.Score);
				ShowHighScoreText = true;
				_audioSource.volume = 0.7f;
				
				if (Manager<AudioManager>.Instance && Manager<AudioManager>.Instance.SoundEnabled) {
					_audioSource.Play();
				}
			}
		} else {
			// On the first finished game there is no key yet, so any score, even 0, is saved and
			// announced, and no sound plays.
			PlayerPrefs.SetInt("HighScore", Manager<GameManager>.Instance.Score);
			ShowHighScoreText = true;
		}

		AdjustProperties(ShowEarnButton, ShowHighScoreText);
		
		SetScore();
	}

	public void Hide() {
		_rt.anchoredPosition = new Vector2(_rt.anchoredPosition.x, 1050);
	}

	private void AdjustProperties(bool ShowEarnButton, bool ShowHighScoreText) {
		// Four layouts. Both rows use height 950 and divider y 0. High score only uses 750 and
		// -70. Earn only uses 810 and 65. Neither uses 650 and 0.
		if (ShowHighScoreText && ShowEarnButton) {
			EarnGo.SetActive(true);
			HighscoreGo.SetActive(true);
			_divTransform.anchoredPosition = new Vector2(_divTransform.anchoredPosition.x, 0);
			
			_rt.sizeDelta = new Vector2(_rt.sizeDelta.x, 950);
		} else if (ShowHighScoreText) {
			EarnGo.SetActive(false);
			HighscoreGo.SetActive(true);
			_divTransform.anchoredPosition = new Vector2(_divTransform.anchoredPosition.x, -70);
			
			_rt.sizeDelta = new Vector2(_rt.sizeDelta.x, 750);
		} else if (ShowEarnButton) {
			EarnGo.SetActive(true);
			HighscoreGo.SetActive(false);
			_divTransform.anchoredPosition = new Vector3(_divTransform.anchoredPosition.x, 65);
			
			_rt.sizeDelta = new Vector2(_rt.sizeDelta.x, 810);
		} else {
			EarnGo.SetActive(false);
			HighscoreGo.SetActive(false);
			_divTransform.anchoredPosition = new Vector2(_divTransform.anchoredPosition.x, 0);
			
			_rt.sizeDelta = new Vector2(_rt.sizeDelta.x, 650);
		}
	}

	public void RestartGame() {
		// Reloads the current scene by index, which rebuilds all scene objects.
		Application.LoadLevel(Application.loadedLevel);
	}

	public void GoToMainMenu() {
		Application.LoadLevel("MainMenu");
	}

	private void SetScore() {
		scoreCounter.text = Manager<GameManager>.Instance.Score.ToString();
	}
}
