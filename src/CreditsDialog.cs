/*
 * Slides the credits panel on y between _showOffset, which is 0 unless set, and a hidden 1024,
 * easing there in coroutines. Once shown, it starts the content's CreditsScrolling and turns on
 * the dismiss area. Hiding stops the scrolling and turns the dismiss area off. Either call is
 * ignored while a slide is still running.
 */
using UnityEngine;
using System.Collections;

public class CreditsDialog : MonoBehaviour {
	
	public float _movementSpeed;
	public RectTransform ContentPanel;
	public GameObject DismissAreaObject;
	
	private RectTransform _rt;
	private float _showOffset;
	private float _hideOffset = 1024f;
	private float _movementProximity = 0.2f;
	private CreditsScrolling _cs;
	
	private bool IsShowRunning;
	private bool IsHideRunning;
	
	void Awake() {
		_rt = GetComponent<RectTransform>();
		IsShowRunning = false;
		IsHideRunning = false;
		
		// _cs stays null without a ContentPanel, and Show and Hide then skip the scrolling calls.
		if (ContentPanel != null) {
			_cs = ContentPanel.GetComponent<CreditsScrolling>();
		}
	}
	
	public void ShowDialog() {
		// One guard covers both flags, so a Hide during a Show is dropped, not queued.
		if (IsHideRunning || IsShowRunning) return;
		
		StartCoroutine("Show");
	}
	
	public void HideDialog() {
		if (IsHideRunning || IsShowRunning) return;
		
		StartCoroutine("Hide");
	}

	IEnumerator Show() {
		IsShowRunning = true;
		
		// Lerp with t = _movementSpeed * deltaTime closes a fixed share of the remaining gap each
		// frame, so y only nears the target and the 0.2 margin ends the loop. For example, speed 5
		// at 60 fps closes about 8% a frame. _movementSpeed must be positive.
		while (_rt.anchoredPosition.y > (_showOffset + _movementProximity)) {
			_rt.anchoredPosition = Vector2.Lerp(_rt.anchoredPosition, new Vector2(_rt.anchoredPosition.x, _showOffset), _movementSpeed * Time.deltaTime);
			yield return null;
		}	
		
		// Snaps the last sub-0.2 gap so the panel rests exactly on the target.
		_rt.anchoredPosition = new Vector2(_rt.anchoredPosition.x, _showOffset);
		
		if (_cs) _cs.StartScrolling();
		
		if (DismissAreaObject) DismissAreaObject.SetActive(true);
		
		IsShowRunning = false;
	}
	
	IEnumerator Hide() {
		IsHideRunning = true;
		
		while (_rt.anchoredPosition.y < (_hideOffset - _movementProximity)) {
			_rt.anchoredPosition = Vector2.Lerp(_rt.anchoredPosition, new Vector2(_rt.anchoredPosition.x, _hideOffset), _movementSpeed * Time.deltaTime);
			yield return null;
		}
		
		_rt.anchoredPosition = new Vector2(_rt.anchoredPosition.x, _hideOffset);
		
		if (_cs) _cs.StopScrolling();

		if (DismissAreaObject) DismissAreaObject.SetActive(false);
		
		IsHideRunning = false;
	}
}
