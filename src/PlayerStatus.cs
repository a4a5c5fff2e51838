using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the player's status effects and ticks them while the game runs; an effect whose time has
/// run out is dropped.
/// </summary>
public class PlayerStatus : MonoBehaviour
{
    public List<PlayerStatusEffect> StatusEffects = new List<PlayerStatusEffect>();

    public void AddStatusEffect(PlayerStatusEffect effect)
    {
        effect.Start();
        StatusEffects.Add(effect);
    }

    private void Update()
    {
        if (Manager<GameManager>.Instance.IsPaused)
        {
            return;
        }
        foreach (var effect in StatusEffects.ToArray())
        {
            effect.Tick(Time.deltaTime);
            if (effect.TimeLeft <= TimeSpan.Zero)
            {
                StatusEffects.Remove(effect);
            }
        }
    }

    public void ClearAllStatusEffects(GameObject player)
    {
        foreach (var effect in StatusEffects)
        {
            effect.Stop();
        }
        StatusEffects.Clear();
    }
}
