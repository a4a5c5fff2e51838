/*
 * A floating score label shown over the player whenever a Fish or Squid raises its static
 * OnPickedUp event. Each handler passes a base value from ScoreValues to DisplayScore, which shows
 * it times the GameManager multiplier, activates the object and restarts ScoreAnimation. The
 * coroutine lifts the label for half a second and then deactivates it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class ScorePopup : MonoBehaviour 
{
    private RectTransform _rectTrans;
    private Text _text;

    public Color MinComboColor;
    public Color MaxComboColor;

	private void Start () 
    {
        Fish.OnPickedUp += DisplayFishScore;
        Squid.OnPickedUp += DisplaySquidScore;
        // The object hides itself right after subscribing, and the static events still reach its
        // handlers, which reactivate it.
        gameObject.SetActive(false);
        _rectTrans = GetComponent<RectTransform>();
        _text = GetComponent<Text>();
        MinComboColor = IxveLio.ColorFromHex(5561590);
        MaxComboColor = IxveLio.ColorFromHex(16711680);
    }

    public void DisplaySquidScore()
    {
        DisplayScore(ScoreValues.Squid);
    }

    public void DisplayFishScore()
    {
        DisplayScore(ScoreValues.Fish);
    }

    private void DisplayScore (int score)
    {
        if (_rectTrans == null)
        {
            _rectTrans = GetComponent<RectTransform>();
        }
        if (_text == null)
        {
            _text = GetComponent<Text>();
        }

        _text.text = "" + (score * Manager<GameManager>.Instance.ScoreMultiplier);
        // Stopping by name before restarting means a second pickup restarts the rise from the
        // player's current position, instead of running two animations at once.
        StopCoroutine("ScoreAnimation");
        gameObject.SetActive(true);
        StartCoroutine("ScoreAnimation", Manager<GameManager>.Instance.Player.transform.position);
	}

    public IEnumerator ScoreAnimation(Vector3 pos)
    {
        float timer = 0.0f;
        while (timer < 0.5f)
        {
            timer += Time.deltaTime;
            // The label rises at forward speed times multiplier plus 2 units per second, e.g. 5 ×
            // 1.5 + 2 = 9.5.
            pos += Vector3.up * 
                (Manager<GameManager>.Instance.pm.ForwardSpeed * Manager<GameManager>.Instance.pm.SpeedMultiplier + 2.0f) 
                * Time.deltaTime;
            GetComponent<RectTransform>().position = pos;
            yield return null;
        }
        gameObject.SetActive(false);
        yield break;
    }

    private void OnDestroy()
    {
        Fish.OnPickedUp -= DisplayFishScore;
        Squid.OnPickedUp -= DisplaySquidScore;
    }
}
