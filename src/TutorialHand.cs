/*
 * An animated hand cursor that shows the player which way to swipe during the tutorial. Other code
 * sets CorrectMovement, and Update starts the matching left or right coroutine while the
 * IsAnimating flag keeps a second one from starting. Each run waits, then quits if the game is
 * unpaused or the player is dead. Otherwise it draws a two-unit stroke with a trail from the
 * player's x, lifts the finger and resets the cursor. The reset clears IsAnimating, so the hint
 * repeats until StopMotion sets CorrectMovement back to None.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum CorrectTutorialInput
{
    None,
    Left,
    Right
}

public class TutorialHand : MonoBehaviour
{
    public float speed;

    /// <summary>
    /// This is set when a movement coroutine starts and cleared only in ResetCursor. It gates both
    /// the Start methods and the coroutines themselves.
    /// </summary>
    public bool IsAnimating;

    private Animator _animator;
    private TrailRenderer trailRenderer;
    private SpriteRenderer spriteRenderer;
    private Transform _transform;

    private CorrectTutorialInput correctInput;
    public CorrectTutorialInput CorrectMovement
    {
        get { return correctInput; }
        set { correctInput = value; }
    }

    private void Awake()
    {
        CorrectMovement = CorrectTutorialInput.None;
        _transform = transform;
        _animator = GetComponent<Animator>();

        if (Manager<GameManager>.Instance)
        {
            Manager<GameManager>.Instance.tutorialHand = this;
        }
        else
        {
            Debug.LogWarning("Tutorial hand couldn't find GameManager instance.");
        }

        Transform[] transforms = GetComponentsInChildren<Transform>();
        // Index 0 of GetComponentsInChildren is this object's own Transform, so index 1 is the
        // first child, which is expected to carry the TrailRenderer.
        Transform trailTransform = transforms[1];
        if (!trailTransform)
        {
            Debug.Log("Couldn't find the trail renderer Transform");
        }
        else
        {
            trailRenderer = trailTransform.GetComponent<TrailRenderer>();
            if (!trailRenderer)
            {
                Debug.Log("Couldn't find the trail renderer!");
            }
        }

        spriteRenderer = GetComponent<SpriteRenderer>();

        // Running down, up and reset once leaves the hand hidden, the trail disabled and
        // IsAnimating false. FingerUp also starts a DisableTrail that negates the trail time after
        // it elapses.
        FingerDown();
        FingerUp();
        ResetCursor();
    }

    /// <summary>
    /// This is called every frame, but a new stroke starts only after ResetCursor clears
    /// IsAnimating, so the hint loops while CorrectMovement stays set.
    /// </summary>
    public void Update()
    {
        if(CorrectMovement == CorrectTutorialInput.None)
        {
            return;
        }
        else if(CorrectMovement == CorrectTutorialInput.Left)
        {
            StartLeftMotion();
        }
        else if(CorrectMovement == CorrectTutorialInput.Right)
        {
            StartRightMotion();
        }
    }

    /// <summary>
    /// This moves the hand from its own current x toward targetX. LeftMovement and RightMovement
    /// instead first jump it to the player's x and check the pause state.
    /// </summary>
    public IEnumerator DisplayMovement(float targetX)
    {
        float from = Manager<GameManager>.Instance.Player.transform.position.x;
        if (IsAnimating == false)
        {
            IsAnimating = true;
            yield return new WaitForSeconds(0.2f);
            spriteRenderer.enabled = true;
            trailRenderer.enabled = true;
            yield return new WaitForSeconds(0.2f);
            FingerDown();
            while (Mathf.Abs(targetX - _transform.position.x) > 0.1f)
            {
                Vector3 pos = _transform.position;
                pos.x = Mathf.Lerp(_transform.position.x, targetX, speed * Time.deltaTime);
                _transform.position = pos;
                yield return null;
            }
            FingerUp();
            yield return new WaitForSeconds(0.3f);
            ResetCursor();
        }
    }

    public void StartLeftMotion()
    {
        if(!IsAnimating)
        {
            StartCoroutine("LeftMovement");
        }
    }

    public void StartRightMotion()
    {
        if (!IsAnimating)
        {
            StartCoroutine("RightMovement");
        }
    }

    /// <summary>
    /// StopAllCoroutines also cancels a pending DisableTrail, and ResetCursor makes a negative
    /// trail time positive again.
    /// </summary>
    public void StopMotion()
    {
        StopAllCoroutines();
        CorrectMovement = CorrectTutorialInput.None;
        ResetCursor();
    }

    public IEnumerator LeftMovement()
    {
        if (IsAnimating == false)
        {
            IsAnimating = true;
            yield return new WaitForSeconds(0.2f);
            // Leaving here still calls ResetCursor, which clears IsAnimating and hides the hand.
            if(Manager<GameManager>.Instance.PauseState == PauseType.None || Manager<GameManager>.Instance.PlayerDead)
            {
                ResetCursor();
                yield break;
            }
            float from = Manager<GameManager>.Instance.Player.transform.position.x;
            float TargetX = from - 2f;
            // The hand jumps to the player's x, so the stroke starts at the player and ends 2
            // units to its left.
            _transform.position = new Vector3(from, _transform.position.y, _transform.position.z);
            spriteRenderer.enabled = true;
            trailRenderer.enabled = true;
            yield return new WaitForSeconds(0.2f);
            FingerDown();
            // Each frame covers speed × deltaTime of the remaining gap, so the hand eases in. With
            // speed 5 at 60 fps it closes about 8% per frame, and the loop ends within 0.1 of the
            // target.
            while (Mathf.Abs(TargetX - _transform.position.x) > 0.1f)
            {
                Vector3 pos = _transform.position;
                pos.x = Mathf.Lerp(_transform.position.x, TargetX, speed * Time.deltaTime);
                _transform.position = pos;
                yield return null;
            }
            FingerUp();
            yield return new WaitForSeconds(0.3f);
            ResetCursor();
        }
    }

    public IEnumerator RightMovement()
    {
        if (IsAnimating == false)
        {
            IsAnimating = true;
            yield return new WaitForSeconds(0.2f);
            if (Manager<GameManager>.Instance.PauseState == PauseType.None || Manager<GameManager>.Instance.PlayerDead)
            {
                ResetCursor();
                yield break;
            }

            float from = Manager<GameManager>.Instance.Player.transform.position.x;
            float TargetX = from + 2f;
            _transform.position = new Vector3(from, _transform.position.y, _transform.position.z);
            spriteRenderer.enabled = true;
            trailRenderer.enabled = true;
            yield return new WaitForSeconds(0.2f);
            FingerDown();
            while (Mathf.Abs(TargetX - _transform.position.x) > 0.1f)
            {
                Vector3 pos = _transform.position;
                pos.x = Mathf.Lerp(_transform.position.x, TargetX, speed * Time.deltaTime);
                _transform.position = pos;
                yield return null;
            }
            FingerUp();
            yield return new WaitForSeconds(0.3f);
            ResetCursor();
        }
    }

    public void FingerDown()
    {
        // A negative time means DisableTrail has expired the trail, and flipping the sign restores
        // its length before the hand draws again.
        if (trailRenderer.time < 0)
        {
            trailRenderer.time = -trailRenderer.time;
        }
        _animator.Play("hand_finger_down");
    }

    public void FingerUp()
    {
        _animator.Play("hand_finger_up");
        StartCoroutine(DisableTrail(trailRenderer));
    }

    public void ResetCursor()
    {
        Vector3 pos = _transform.position;
        pos.x = 0;
        _transform.position = pos;
        spriteRenderer.enabled = false;
        trailRenderer.enabled = false;
        if (trailRenderer.time < 0)
        {
            trailRenderer.time = -trailRenderer.time;
        }
        IsAnimating = false;
    }

    /// <summary>
    /// This waits the trail's own lifetime so the drawn trail fades, then negates its time. A time
    /// that is already negative makes it return at once.
    /// </summary>
    private IEnumerator DisableTrail(TrailRenderer trail)
    {
        if (trail.time < 0)
        {
            yield break;
        }
        yield return new WaitForSeconds(trail.time);
        trail.time = -trail.time;
    }
}
