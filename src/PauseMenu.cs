/*
 * Slides the pause panel between a hidden and a visible height. Show pauses the game at once and
 * fills the high score text. Hide only sets the target, and the pause state returns to None once
 * the panel reaches the hidden spot.
 */
using UnityEngine;
using UnityEngine.UI;


public class PauseMenu : MonoBehaviour {
	public float _movementSpeed = 10f;
	private Vector2 _hiddenTarget;
	private Vector2 _visibleTarget;

	public bool Moving;
	public bool Showing;
	private Vector2 _target;

	private RectTransform _rt;

	public Text scoreText;

	// Use this for initialization
	void Start () {
		_rt = GetComponent<RectTransform>();
		// Keeps the panel's x from its layout and replaces only y: 1050 hidden, 10 visible.
		_hiddenTarget = _visibleTarget = _rt.anchoredPosition;
		_hiddenTarget.y = 1050;
		_visibleTarget.y = 10;
	}

	public void Show(){
			Moving = true;
			_target = _visibleTarget;
			Manager<GameManager>.Instance.SetPauseState( PauseType.Menu );
			SetScore ();
	}

	public void Hide(){
			Moving = true;
			_target = _hiddenTarget;
	}
	
	// Update is called once per frame
	void Update () {
		if (Moving) {
			if (Vector2.Distance (_target, _rt.anchoredPosition) > 0.2f) {
				// Each frame covers a share of the remaining gap, e.g. speed 10 with a 0.016 s
				// frame moves 16%, so the panel eases out and stops within 0.2 units, unsnapped.
				_rt.anchoredPosition = Vector2.Lerp (_rt.anchoredPosition, _target, _movementSpeed * Time.deltaTime);
			} else {
				Moving = false;
				if (_target == _hiddenTarget) {
					Showing = false;
					Manager<GameManager>.Instance.SetPauseState( PauseType.None );
				} else {
					Showing = true;
				}
			}
		}
	}
	
	public void RestartGame(){
			Application.LoadLevel( Application.loadedLevel );
	}

	public void GoToMainMenu(){
			Application.LoadLevel( "MainMenu" );
	}
	
	/// <summary>
	/// With no saved high score this stores 0; with none or no text assigned the text stays unchanged.
	/// </summary>
	void SetScore (){
		if (scoreText != null && PlayerPrefs.HasKey("HighScore")) {
			scoreText.text = "Highscore\n" + PlayerPrefs.GetInt("HighScore").ToString ();
		} else if (!PlayerPrefs.HasKey("HighScore")) {
			Debug.Log ("There is no high score yet. Setting value to 0");
			PlayerPrefs.SetInt ("HighScore", 0);
		}
	}
}
