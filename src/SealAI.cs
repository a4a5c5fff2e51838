/*
 * An enemy that walks between LeftConstraint and RightConstraint, flipping its sprite at each
 * turn, and kills the player on contact. OnEnable puts it in the moving state, starts it in a
 * random direction and plays one of two seal sounds. Update does nothing while the game is paused;
 * otherwise it moves the seal and reverses it after it passes a bound. The seal's sorting order
 * rises once the player is above it, and a player collision starts the player's crash coroutine at
 * the contact point.
 */
using UnityEngine;


public class SealAI : MonoBehaviour 
{
    public float Speed;

    /// <summary>
    /// These are world x bounds. The seal turns only after crossing one, so it can overshoot by one
    /// frame's movement.
    /// </summary>
    public float LeftConstraint = -3.0f, RightConstraint = 3.0f;

    private AIState _AIState;
    private MoveDirection _moveDirection;

    private float _lastStateChange;

    private Transform _trans;
    private Animator _animator;
    private SpriteRenderer _sr;

    private void Awake()
    {
        _trans = transform;
        _animator = GetComponent<Animator>();
        _moveDirection = MoveDirection.Right;
        _sr = GetComponent<SpriteRenderer>();
    }

    private void OnEnable()
    {
        StartMoving();
        _sr.sortingOrder = 1;
        // randomize which way it starts moving
        if (UnityEngine.Random.Range(0, 2) != 0)
        {
            ChangeDirection();
        }

        AudioEntity ae = Manager<AudioManager>.Instance.audioEntity.Spawn<AudioEntity>(_trans.position);
        ae.SetMixerGroup(Manager<AudioManager>.Instance.SoundMixer);
        // Integer Range excludes the upper bound, giving index 0 or 1, so SealSounds needs at
        // least two clips.
        int soundIndex = UnityEngine.Random.Range(0, 2);
        ae.SetVolume(0.4f);
        ae.LoadAndPlay(Manager<AudioManager>.Instance.SealSounds[soundIndex], 1f);
    }

    private void Update ()
    {
        if (Manager<GameManager>.Instance.IsPaused)
        {
            return;
        }

        // Once the player is more than 0.2 above the seal it draws at order 10, and only the next
        // OnEnable sets it back to 1.
        if (Manager<GameManager>.Instance.Player.transform.position.y > _trans.position.y + 0.2f)
        {
            _sr.sortingOrder = 10;
        }

        _lastStateChange += Time.deltaTime;

        // In Idle the seal stays put, but the timer above still advances.
        if(_AIState != AIState.Moving)
        {
            return;
        }

        // determine if we're going the right way and need to reverse
        if (_moveDirection == MoveDirection.Right)
        {
            _trans.Translate(Speed * Time.deltaTime, 0, 0);
            if (_trans.position.x > RightConstraint)
            {
                ChangeDirection();
            }
        }
        else if (_moveDirection == MoveDirection.Left)
        {
            _trans.Translate(-Speed * Time.deltaTime, 0, 0);
            if (_trans.position.x < LeftConstraint)
            {
                ChangeDirection();
            }
        }
    }

    private void ChangeDirection()
    {
        Vector3 temp = _trans.localScale;
        temp.x *= -1;
        _trans.localScale = temp;
        if (_moveDirection == MoveDirection.Right)
        {
            _moveDirection = MoveDirection.Left;
        }
        else if (_moveDirection == MoveDirection.Left)
        {
            _moveDirection = MoveDirection.Right;
        }
    }

    private void StartMoving()
    {
        _lastStateChange = 0.0f;
        _AIState = AIState.Moving;
        _animator.Play("Seal_Walk");
    }

    private void StopMoving()
    {
        _lastStateChange = 0.0f;
        _AIState = AIState.Idle;
        _animator.SetBool("Moving", false);
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if(coll.gameObject.tag == "Player")
        {
            Manager<GameManager>.Instance.KillPlayer();

            PlayerMovement pm = Manager<GameManager>.Instance.Player.GetComponent<PlayerMovement>();
            // This coroutine runs on the seal, so disabling the seal stops the player's crash
            // animation.
            StartCoroutine(pm.CrashInto(coll.contacts[0].point));
            pm.MyTransform.rotation = Quaternion.identity;
        }
    }

    private enum AIState
    {
        Idle,
        Moving
    }

    private enum MoveDirection
    {
        Left,
        Right
    }
}
