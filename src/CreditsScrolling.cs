/*
 * Moves this RectTransform up by ScrollSpeed units a second while scrolling is on, and stopping
 * returns it to the position recorded in Awake.
 */
using UnityEngine;

public class CreditsScrolling : MonoBehaviour {

	public float ScrollSpeed = 3f;

	private bool _scrolling;
	private RectTransform _rt;
	private Vector2 _startingPosition;

	// Use this for initialization
	void Awake () {
		_rt = GetComponent<RectTransform>();
		_startingPosition = _rt.anchoredPosition;
	}
	
	// Update is called once per frame
	void Update () {
		if (_scrolling) {
			_rt.anchoredPosition = new Vector2(_rt.anchoredPosition.x, _rt.anchoredPosition.y + ScrollSpeed * Time.deltaTime);
		}
	}

	public void StartScrolling() {
		_scrolling = true;
	}
	
	/// <summary>
	/// Schedules the parameterless overload after delay seconds, and does nothing if scrolling is
	/// already on.
	/// </summary>
	public void StartScrolling(float delay) {
		if (_scrolling) return;
		
		Invoke("StartScrolling", delay);
	}
	
	public void StopScrolling() {
		_scrolling = false;
		// Resets position so the next start runs from the top again.
		_rt.anchoredPosition = _startingPosition;
	}
}
