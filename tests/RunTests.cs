/*
 * Plays Endless and checks forward running, lane changes, scoring, the score multiplier, status
 * effects and gold fish. Tests spawn pickups just ahead of the player with Ahead and wait for them
 * with RunUntil, or they call GameManager methods such as AddScore, KillPlayer and SetPauseState
 * directly. Where only movement matters, the player's collider is switched off so that no
 * collision can end the run.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests : Play
{
    [Fact]
    public void KeysAndSwipesChangeLaneWhileRunGoesOn()
    {
        ToEndless();
        GM.Player.GetComponent<Collider2D>().enabled = false;
        float y = GM.pm.MyTransform.position.y;
        // Each move shifts the target lane by 2. The second left press meets the edge, so the
        // target stays at -2.
        Press(KeyCode.LeftArrow);
        Press(KeyCode.LeftArrow);
        Assert.Equal(-2f, GM.pm.TargetLane);
        Engine.Run(1f);
        Assert.InRange(GM.pm.MyTransform.position.x, -2.01f, -1.99f);
        // One second of running covers about 3 units, and the camera stays 3 units above the
        // player.
        Assert.InRange(GM.pm.MyTransform.position.y, y + 2.9f, y + 3.2f);
        Assert.Equal(GM.pm.MyTransform.position.y + 3f, Camera.main.transform.position.y, 3);
        // A touch that begins at x 100 and ends at x 300 is a swipe to the right, taking the
        // target from -2 back to 0.
        Input.AddTouch(new Vector2(100, 400), TouchPhase.Began);
        Engine.Step();
        Input.AddTouch(new Vector2(300, 400), TouchPhase.Ended);
        Engine.Step();
        Assert.Equal(0f, GM.pm.TargetLane);
        GM.pm.MoveRight();
        GM.pm.MoveRight();
        Assert.Equal(2f, GM.pm.TargetLane);
    }

    [Fact]
    public void NoForwardMotionWhilePausedOrDead()
    {
        ToEndless();
        GM.SetPauseState(PauseType.Menu);
        float y = GM.pm.MyTransform.position.y;
        // Forward motion stops both during a menu pause and after death.
        Engine.Run(0.5f);
        Assert.Equal(y, GM.pm.MyTransform.position.y);
        GM.SetPauseState(PauseType.None);
        GM.KillPlayer();
        Engine.Run(0.5f);
        Assert.Equal(y, GM.pm.MyTransform.position.y);
    }

    [Fact]
    public void FishScoresUpdatesCounterPopupAndPitch()
    {
        ToEndless();
        var output = Listen();
        Ahead(LevelManager.Instance.NormalFish, 0);
        // A normal fish is worth 10 at multiplier 1, and the first pickup of a streak plays at
        // pitch 1.1.
        RunUntil(() => GM.Score > 0, 2f);
        Assert.Equal(10, GM.Score);
        Assert.Equal(1, GM.FishPickupStreak);
        Assert.Contains("fish_pickup (pitch 1.1", output.ToString());
        Engine.Step();
        // The counter text starts with a newline. The popup shows the points gained and hides
        // within 0.6 s.
        Assert.Equal("\n10", Engine.Find("ScoreCounter").GetComponent<Text>().text);
        Assert.Equal("10", Engine.Find("ScorePopup").GetComponent<Text>().text);
        Assert.True(Engine.Find("ScorePopup").activeSelf);
        Engine.Run(0.6f);
        Assert.False(Engine.Find("ScorePopup").activeSelf);
    }

    [Fact]
    public void MultiplierDoublesAfterStreakAndResetsOnMiss()
    {
        ToEndless();
        // Points are added before the multiplier changes. The fifth pickup takes 40 to 50 and
        // doubles the multiplier, the sixth adds 20 for 70, and the ninth doubles it to 4.
        for (int i = 0; i < 4; i++) GM.AddScore(10);
        Assert.Equal(1, GM.ScoreMultiplier);
        GM.AddScore(10);
        Assert.Equal(2, GM.ScoreMultiplier);
        Assert.Equal(50, GM.Score);
        GM.AddScore(10);
        Assert.Equal(70, GM.Score);
        for (int i = 0; i < 3; i++) GM.AddScore(10);
        Assert.Equal(4, GM.ScoreMultiplier);
        // A fish 4 units behind the player counts as missed on the next step: it is deactivated
        // and both the multiplier and the streak reset.
        GameObject fish = LevelManager.Instance.NormalFish.Spawn(new Vector3(2, GM.Player.transform.position.y - 4, -3));
        Engine.Step();
        Assert.False(fish.activeSelf);
        Assert.Equal(1, GM.ScoreMultiplier);
        Assert.Equal(0, GM.FishPickupStreak);
    }

    [Fact]
    public void SquidScoresHundredTimesMultiplier()
    {
        ToEndless();
        // A squid is worth 100 times the multiplier: 100 * 2 = 200.
        GM.ScoreMultiplier = 2;
        Ahead(LevelManager.Instance.SquidFish, 0);
        RunUntil(() => GM.Score > 0, 2f);
        Assert.Equal(200, GM.Score);
        Engine.Step();
        Assert.Equal("200", Engine.Find("ScorePopup").GetComponent<Text>().text);
    }

    [Fact]
    public void PoisonFishHurriesForFiveSeconds()
    {
        ToEndless();
        GM.Player.GetComponent<Collider2D>().enabled = false;
        // PickUp sets the speed to 1.5, tints the player and attaches a smoke puff, taking the one
        // poison effect out of its pool.
        LevelManager.Instance.PoisonFishObject.Spawn(GM.Player.transform.position).GetComponent<PoisonFish>().PickUp();
        Assert.Equal(1.5f, GM.pm.SpeedMultiplier);
        Assert.NotEqual(Color.white, GM.Player.GetComponent<SpriteRenderer>().color);
        Assert.NotNull(GM.Player.GetComponentsInChildren<PoisonSmokePuff>().SingleOrDefault());
        Assert.Equal(0, ObjectPool.CountPooled(EffectsManager.Instance.PoisonEffect));
        // The hurry lasts five seconds: speed is still 1.5 at 4.9 s and back to 1 by 5.1 s, with
        // the tint, puff and effect all undone.
        Engine.Run(4.9f);
        Assert.Equal(1.5f, GM.pm.SpeedMultiplier);
        Engine.Run(0.2f);
        Assert.Equal(1f, GM.pm.SpeedMultiplier);
        Assert.Empty(GM.playerStatus.StatusEffects);
        Assert.Equal(Color.white, GM.Player.GetComponent<SpriteRenderer>().color);
        Assert.Equal(1, ObjectPool.CountPooled(EffectsManager.Instance.PoisonEffect));
        Assert.Empty(GM.Player.GetComponentsInChildren<PoisonSmokePuff>());
    }

    [Fact]
    public void StatusEffectsHoldWhilePausedAndClearOnDeath()
    {
        ToEndless();
        // A menu pause keeps a one-second effect alive for two seconds. Death then clears every
        // effect and resets speed to 1.
        GM.playerStatus.AddStatusEffect(new PlayerStatusHurry(1f));
        GM.SetPauseState(PauseType.Menu);
        Engine.Run(2f);
        Assert.Single(GM.playerStatus.StatusEffects);
        GM.SetPauseState(PauseType.None);
        GM.KillPlayer();
        Assert.Empty(GM.playerStatus.StatusEffects);
        Assert.Equal(1f, GM.pm.SpeedMultiplier);
    }

    [Fact]
    public void GoldFishIsSavedAndSpawnedOnlyWhileTwoOrFewerHeld()
    {
        ToEndless();
        Ahead(LevelManager.Instance.GoldFishObject, 0);
        // A gold fish pickup raises the count and saves it under GoldenFishes.
        RunUntil(() => GM.GoldenFishes == 1, 2f);
        Assert.Equal(1, PlayerPrefs.GetInt("GoldenFishes"));
        // SpawnGoldFish is private, so it is called through reflection. A hundred tries with 3
        // held must spawn nothing, while with 2 held at least one must spawn.
        var spawn = typeof(LevelManager).GetMethod("SpawnGoldFish", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        int before = LevelManager.Instance.GetSpawnedCount();
        GM.GoldenFishes = 3;
        for (int i = 0; i < 100; i++) spawn.Invoke(LevelManager.Instance, new object[] { Vector3.zero });
        Assert.Equal(before, LevelManager.Instance.GetSpawnedCount());
        GM.GoldenFishes = 2;
        for (int i = 0; i < 100; i++) spawn.Invoke(LevelManager.Instance, new object[] { Vector3.zero });
        Assert.True(LevelManager.Instance.GetSpawnedCount() > before);
    }
}
