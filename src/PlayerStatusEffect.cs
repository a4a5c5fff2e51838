using System;

/// <summary>
/// A timed effect on the player, kept and ticked by PlayerStatus until its time runs out.
/// </summary>
public abstract class PlayerStatusEffect
{
    public TimeSpan TimeLeft { get; private set; }

    public PlayerStatusEffect(float duration)
    {
        TimeLeft = TimeSpan.FromSeconds(duration);
    }

    public virtual void Tick(float timeElapsed)
    {
        TimeLeft -= TimeSpan.FromSeconds(timeElapsed);
    }

    // Hooks for the effect's own changes to the player.
    public virtual void Start()
    {
    }

    public virtual void Stop()
    {
    }
}
