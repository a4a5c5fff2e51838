/*
 * The base for sprite effects whose Animator has a default state and an effect state. Subclasses
 * call Initialize from Prepare to name both states, and until they do IsPlaying stays false.
 * PlayOnce plays the effect state and waits frame by frame, first until the Animator has entered
 * that state and then until it has left it. After that it calls Recycle on the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public abstract class SpriteEffect : MonoBehaviour 
{
    private Animator _animator;
    protected string _defaultStateName;
    protected string _effectStateName;

    public bool Initialized { get; protected set; }

    public bool IsPlaying
    {
        get
        {
            if (!Initialized)
            {
                return false;
            }
            if (_animator.GetCurrentAnimatorStateInfo(0).IsName(_effectStateName))
            {
                return true;
            }
            return false;
        }
    }

    private void Awake()
    {
        Prepare();
    }

    public virtual void Prepare()
    {
        _animator = GetComponent<Animator>();
        if (!_animator)
        {
            Debug.LogWarning("Failed to load animator");
        }

        Initialized = false;

        _defaultStateName = string.Empty;
        _effectStateName = string.Empty;
    }

    protected void Initialize(string effectAnimation, string defaultAnimation)
    {
        _defaultStateName = defaultAnimation;
        _effectStateName = effectAnimation;
        Initialized = true;
    }

    public IEnumerator PlayOnce()
    {
        _animator.Play(_effectStateName);
        
        // Without this wait, IsPlaying could read false on the first frame, before the Animator
        // switches state, and the object would be recycled at once.
        while(!_animator.GetCurrentAnimatorStateInfo(0).IsName(_effectStateName))
        {
            yield return null;
        }

        while(IsPlaying)
        {
            yield return null;
        }

        gameObject.Recycle();
        yield break;
    }

    public virtual void PlayLooping()
    {
        // The effect only starts from the default state, so calling this again while the effect
        // runs does not restart it.
        if(!_animator.GetCurrentAnimatorStateInfo(0).IsName(_defaultStateName))
        {
            return;
        }
        _animator.Play(_effectStateName);
    }

    public virtual void Stop(Vector3 stash)
    {
        _animator.Play(_defaultStateName);
    }
}
