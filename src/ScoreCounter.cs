/*
 * Shows the GameManager score on a UI Text after a leading newline. The text is set once in Start
 * and again on each static OnScoreUpdated event, and OnDestroy unsubscribes so the event keeps no
 * handler on a destroyed counter.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreCounter : MonoBehaviour 
{
    private Text _text;

	private void Start ()
    {
        GameManager.OnScoreUpdated += UpdateScore;
        _text = GetComponent<Text>();
        if (_text != null && Manager<GameManager>.Instance)
        {
            _text.text = "\n" + Manager<GameManager>.Instance.Score;
        }
	}

    private void UpdateScore()
    {
        if(_text != null)
        {
            _text.text = "\n" + Manager<GameManager>.Instance.Score;
        }
    }

    private void OnDestroy()
    {
        GameManager.OnScoreUpdated -= UpdateScore;
    }
}
