/*
 * A timed status effect that sets the shared GameManager speed multiplier to 1.5, tints the
 * player's sprite and spawns a pooled effect on the player, then undoes all of this when time runs
 * out. Tick lets the base class update TimeLeft and calls Stop once it is zero or below. Stop puts
 * the multiplier back to exactly 1 rather than to whatever it was before Start.
 */
using System;
using UnityEngine;

public class PlayerStatusHurry : PlayerStatusEffect
{
    private GameObject _poisonEffect;

    private float SpeedBoost = 1.5f;

    public PlayerStatusHurry(float duration) : base(duration) { }

    public override void Tick(float timeElapsed)
    {
        base.Tick(timeElapsed);
        if (TimeLeft <= TimeSpan.Zero)
        {
            Stop();
        }
    }

    public override void Start()
    {
        base.Start();
        Manager<GameManager>.Instance.pm.SpeedMultiplier = SpeedBoost;
        SpriteRenderer sr = Manager<GameManager>.Instance.Player.GetComponent<SpriteRenderer>();
        if (sr != null)
        {
            sr.color = new Color(.55f, .40f, .88f, 1f);
            // The effect object is only spawned when a SpriteRenderer exists, and Stop only
            // recycles it in that same case.
            _poisonEffect = Manager<EffectsManager>.Instance.PoisonEffect.Spawn(Manager<GameManager>.Instance.Player.transform);
        }
    }

    public override void Stop()
    {
        base.Stop();
        Manager<GameManager>.Instance.pm.SpeedMultiplier = 1.0f;
        SpriteRenderer sr = Manager<GameManager>.Instance.Player.GetComponent<SpriteRenderer>();
        if (sr != null)
        {
            sr.color = Color.white;
            if(_poisonEffect)
            {
                _poisonEffect.Recycle();
            }
        }
        else
        {
            Debug.Log("Couldn't find SpriteRenderer for player.");
        }
    }
}
