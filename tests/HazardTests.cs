/*
 * Places one hazard at a time ahead of the player in the endless level and runs the game until the
 * crash or plunge. The tests then check the sounds, effect pools, player components and any
 * respawn that follow. Effects are counted with ObjectPool.CountPooled: 0 while one is in use and
 * 1 once it has returned. A held golden fish leads to a respawn at the point LevelManager picks;
 * without one, the player stays dead and the end dialog comes down.
 */
using System;
using UnityEngine;
using Xunit;

public class HazardTests : Play
{
    [Fact]
    public void SealPacesAndKillsWithCrash()
    {
        ToEndless();
        var output = Listen();
        GameObject seal = Ahead(LevelManager.Instance.Seal, 0, 1f);
        // The seal's sound starts as soon as it is placed, and one step later its x has changed as
        // it paces.
        Assert.Contains("[audio] play AudioEntity: seal", output.ToString());
        float x = seal.transform.position.x;
        Engine.Step();
        Assert.NotEqual(x, seal.transform.position.x);
        RunUntil(() => GM.PlayerDead, 2f);
        // On the crash, the player's collider is turned off and the pooled crash effect is taken.
        // The crash sound, a crash animation name and the stopping of the music all appear in the
        // output.
        Assert.False(GM.Player.GetComponent<Collider2D>().enabled);
        Assert.Equal(0, ObjectPool.CountPooled(EffectsManager.Instance.CrashEffect));
        Assert.Contains("[audio] play Crash: crash", output.ToString());
        Assert.Contains("crashed_dash_wobble", output.ToString());
        Assert.Contains("[audio] stop Main Camera: music", output.ToString());
    }

    [Fact]
    public void WalrusSnoresWakesBlinksAndSleeps()
    {
        ToEndless();
        var output = Listen();
        GameObject go = Ahead(LevelManager.Instance.Walrus, 2.5f, 3f);
        Walrus walrus = go.GetComponent<Walrus>();
        Engine.Step();
        Assert.Contains("play one shot Walrus: walrus_snore", output.ToString());
        // Moving right takes the player towards the walrus placed at x 2.5, and the death that
        // follows must leave the walrus awake.
        GM.pm.MoveRight();
        RunUntil(() => GM.PlayerDead, 2f);
        Assert.True(walrus.IsAwake);
        // Blinks are timed by the wall clock.
        Animator animator = go.GetComponent<Animator>();
        // Paced is switched on only while the blink and sleep timing, which reads the wall clock,
        // has to run out.
        Engine.Paced = true;
        RunUntil(() => animator.GetCurrentAnimatorStateInfo(0).IsName("Blink"), 2f);
        RunUntil(() => !walrus.IsAwake, 25f);
        Engine.Paced = false;
        RunUntil(() => animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"), 1f);
        // Last blink done and the next one already due: it goes back to sleep, with no blink over it.
        walrus.WakeUp();
        RunUntil(() => animator.GetCurrentAnimatorStateInfo(0).IsName("IdleAwake"), 1f);
        // These private fields are set by name through reflection, so renaming them in Walrus
        // breaks this test only when it runs.
        typeof(Walrus).GetField("_blinks", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(walrus, 5);
        typeof(Walrus).GetField("_lastBlink", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(walrus, DateTime.Now.AddSeconds(-5));
        Engine.Step();
        Engine.Step();
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("GoBackToSleep"));
    }

    [Fact]
    public void IceWallCrashesAndHighScoreRunEndsTutorial()
    {
        ToEndless(tutorial: true);
        // Sets the private MaxTutorialSections to 0 by reflection. With that limit and a score of
        // 151, the death must clear ShowTutorial both in GM and under the ShowTutorial key.
        LevelManager.Instance.GetType().GetField("MaxTutorialSections", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(LevelManager.Instance, 0);
        GM.Score = 151;
        Ahead(LevelManager.Instance.IceWall[2], 0);
        RunUntil(() => GM.PlayerDead, 2f);
        Assert.False(GM.ShowTutorial);
        Assert.Equal(0, PlayerPrefs.GetInt("ShowTutorial"));
        Assert.Equal(0, ObjectPool.CountPooled(EffectsManager.Instance.CrashEffect));
        Engine.Run(1f);
        Assert.Equal(1, ObjectPool.CountPooled(EffectsManager.Instance.CrashEffect));
    }

    [Fact]
    public void IceHolePlungesWithSplash()
    {
        ToEndless();
        var output = Listen();
        Ahead(LevelManager.Instance.IceHoles[1], 0);
        RunUntil(() => GM.PlayerDead, 2f);
        Assert.False(GM.Player.GetComponent<SpriteRenderer>().enabled);
        Assert.Contains("[audio] play WaterSplash: water_splash", output.ToString());
        Assert.Equal(0, ObjectPool.CountPooled(EffectsManager.Instance.WaterSplashEffect));
        // Either outcome ends the wait, a respawn pause or the dialog reaching y 0, and by then
        // the splash has returned to its pool.
        RunUntil(() => GM.WaitingForRespawn || Find<EndGameDialog>().GetComponent<RectTransform>().anchoredPosition.y == 0, 2f);
        Assert.Equal(1, ObjectPool.CountPooled(EffectsManager.Instance.WaterSplashEffect));
        // From its idle state a splash can loop.
        WaterSplash splash = EffectsManager.Instance.WaterSplashEffect.Spawn(Vector3.zero).GetComponent<WaterSplash>();
        splash.StopAllCoroutines();
        splash.Stop(Vector3.zero);
        Engine.Step();
        splash.PlayLooping();
        Engine.Step();
        Assert.True(splash.IsPlaying);
    }

    [Fact]
    public void HeldGoldenFishRespawnsAtClosestPoint()
    {
        ToEndless();
        GM.AddGoldenFish();
        LevelManager.Instance.RespawnPoints.Clear();
        Vector3 at = GM.Player.transform.position;
        // (-2, +1.5) lies nearer than (2, +6), so the respawn is expected there: lane -2, at a
        // height at most 0.06 above the point.
        LevelManager.Instance.RespawnPoints.Add(new Vector3(-2, at.y + 1.5f, 0));
        LevelManager.Instance.RespawnPoints.Add(new Vector3(2, at.y + 6f, 0));
        Ahead(LevelManager.Instance.IceWall[2], 0);
        RunUntil(() => GM.PlayerDead, 2f);
        Assert.Equal(0, GM.GoldenFishes);
        Assert.True(GM.CanRespawn);
        RunUntil(() => !GM.PlayerDead, 3f);
        Assert.Equal(-2f, GM.pm.TargetLane);
        Assert.InRange(GM.Player.transform.position.y, at.y + 1.5f, at.y + 1.56f);
        Assert.True(GM.Player.GetComponent<Collider2D>().enabled);
        Assert.True(Camera.main.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(0, ObjectPool.CountPooled(EffectsManager.Instance.SparkleEffect));
        Engine.Run(1.1f);
        Assert.Equal(1, ObjectPool.CountPooled(EffectsManager.Instance.SparkleEffect));
        Assert.True(GM.pm.MyTransform.position.y > at.y + 2f);
    }

    [Fact]
    public void GoldenFishNeverBelowZeroAndNoRespawnWithout()
    {
        ToEndless();
        // With no fish, RemoveGoldenFish answers false and the count stays at zero. The death then
        // allows no respawn, and two seconds later the dialog is at y 0.
        Assert.False(GM.RemoveGoldenFish());
        Assert.Equal(0, GM.GoldenFishes);
        Ahead(LevelManager.Instance.IceWall[2], 0);
        RunUntil(() => GM.PlayerDead, 2f);
        Assert.False(GM.CanRespawn);
        Engine.Run(2f);
        Assert.True(GM.PlayerDead);
        Assert.Equal(0, Find<EndGameDialog>().GetComponent<RectTransform>().anchoredPosition.y);
    }

    [Fact]
    public void ClosestRespawnPointOrZero()
    {
        ToEndless();
        LevelManager lm = LevelManager.Instance;
        lm.RespawnPoints.Clear();
        // An empty list gives Vector3.zero.
        Assert.Equal(Vector3.zero, lm.GetClosestRespawnpoint(new Vector3(0, 5, 0)));
        lm.RespawnPoints.Add(new Vector3(2, 9, 0));
        lm.RespawnPoints.Add(new Vector3(0, 6, 0));
        lm.RespawnPoints.Add(new Vector3(-2, 2, 0));
        // From (0, 5) the three points lie 4.47, 1 and 3.61 away in a straight line, or 4, 1 and 3
        // by height alone, so (0, 6) is the answer either way.
        Assert.Equal(new Vector3(0, 6, 0), lm.GetClosestRespawnpoint(new Vector3(0, 5, 0)));
    }
}
