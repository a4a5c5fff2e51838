/*
 * A sleeping obstacle the player can crash into. Outside the tutorial a collision wakes it, kills
 * the player and starts the player's crash coroutine at the contact point. During the tutorial it
 * sets the tutorial pause state and tells the tutorial hand which way to steer instead. While it
 * is awake and the Animator is in IdleAwake, Update blinks it at random intervals and sends it
 * back to sleep after four or five blinks. Timing uses DateTime.Now, so blink intervals keep
 * counting while the game is paused.
 */
using System;
using UnityEngine;

public class Walrus : MonoBehaviour 
{
    public bool IsAwake = false;
    
    private DateTime _lastBlink;
    private TimeSpan _blinkTime;

    private Animator _animator;

    private int _blinksBeforeSleep;
    private int _blinks;

    private Transform _trans;
    private SpriteRenderer _sr;
    private AudioSource _as;

    private void Awake()
    {
        _sr = GetComponent<SpriteRenderer>();
        _trans = transform;
        _animator = GetComponent<Animator>();
        _as = GetComponent<AudioSource>();
    }

    private void Start()
    {
        IsAwake = false;
        // MaxValue stands until WakeUp sets a real time, and the blink check only runs while
        // IsAwake is true.
        _lastBlink = DateTime.MaxValue;
        _blinks = 0;
    }

    /// <summary>
    /// This replays the source's own clip, and does nothing when the AudioManager is missing or
    /// sound is disabled.
    /// </summary>
    public void PlaySnoreSound()
    {
        if (!Manager<AudioManager>.Instance || !Manager<AudioManager>.Instance.SoundEnabled)
        {
            return;
        }
        _as.PlayOneShot(_as.clip);
    }

    private void OnEnable()
    {
        _sr.sortingOrder = 0;
        _animator.Play("Idle");
    }

    private void Update()
    {
        if (Manager<GameManager>.Instance && Manager<GameManager>.Instance.Player)
        {
            // Once the player is more than 0.15 above the walrus its order rises to 10, and only
            // OnEnable sets it back to 0.
            if (Manager<GameManager>.Instance.Player.transform.position.y > _trans.position.y + 0.15f)
            {
                _sr.sortingOrder = 10;
            }
        }

        if(_animator.GetCurrentAnimatorStateInfo(0).IsName("IdleAwake"))
        {
            if (IsAwake)
            {
                if (_blinks >= _blinksBeforeSleep)
                {
                    GoBackToSleep();
                }
                else if (DateTime.Now > _lastBlink + _blinkTime)
                {
                    Blink();
                }
            }
        }
    }

    public void GoBackToSleep()
    {
        _animator.Play("GoBackToSleep");
        GetComponent<Collider2D>().enabled = true;
        IsAwake = false;
        _blinks = 0;
    }

    public void WakeUp()
    {
        // stop the snore sound
        _as.Stop();

        // Integer Range excludes the upper bound, so the walrus blinks 4 or 5 times before
        // sleeping.
        _blinksBeforeSleep = UnityEngine.Random.Range(4, 6);
        _blinks = 0;
        IsAwake = true;
        _animator.Play("WakeUp");
        _lastBlink = DateTime.Now;
        _blinkTime = TimeSpan.FromSeconds(1);
    }

    private void Blink()
    {
        _animator.Play("Blink");
        _blinks++;
        _lastBlink = DateTime.Now;
        // This gives a one-in-three chance of a quick second blink.
        bool doubleBlink = UnityEngine.Random.Range(0, 3) == 0;
        // A double blink is only allowed after a gap of at least 0.5 seconds, so two short gaps
        // never follow each other. The 1-second gap set by WakeUp allows one.
        if(_blinkTime < TimeSpan.FromSeconds(0.5))
        {
            doubleBlink = false;
        }

        if (doubleBlink)
        {
            _blinkTime = TimeSpan.FromSeconds(UnityEngine.Random.Range(0.1f, 0.2f));
        }
        else
        {
            _blinkTime = TimeSpan.FromSeconds(UnityEngine.Random.Range(2f, 4f));
        }
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        // ask user to go in the other direction
        if(coll.gameObject.tag == "Player")
        {
            // check to see that we're in the tutorial
            if (Manager<LevelManager>.Instance && Manager<LevelManager>.Instance.IsPlayingTutorial)
            {
                if (!Manager<GameManager>.Instance)
                {
                    Debug.LogError("Couldn't find GameManager instance");
                }

                Manager<GameManager>.Instance.SetPauseState(PauseType.Tutorial);

                // This is the sign of x times 2, e.g. a walrus at x = 1.2 gives 2 and one at x =
                // -0.8 gives -2.
                float tutorialHorizontal = (_trans.position.x / Mathf.Abs(_trans.position.x)) * 2.0f;
                Manager<GameManager>.Instance.tutorialHand.CorrectMovement = Manager<LevelManager>.Instance.DetermineTutorialDirection(tutorialHorizontal);
            }
            else
            {
                // WakeUp stops the snore AudioSource and plays the wake animation before the
                // player is killed.
                WakeUp();
                Manager<GameManager>.Instance.KillPlayer();

                PlayerMovement pm = Manager<GameManager>.Instance.Player.GetComponent<PlayerMovement>();
                StartCoroutine(pm.CrashInto(coll.contacts[0].point));
                pm.MyTransform.rotation = Quaternion.identity;
            }
        }
    }
}
