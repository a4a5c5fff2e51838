/*
 * Drives the endless level to a player death, or calls the end-of-game dialog's Show directly, and
 * then checks what the dialog shows and stores. The checks cover its slide from y 1050 to y 0, the
 * score text, a high score that is saved only when strictly beaten, its four heights and the
 * fish-earning button. They also cover the restart and main-menu exits. Each test loads the level
 * with ToEndless first and sets the score, the stored high score or LastFishEarned before the
 * death or Show call that reads them.
 */
using System;
using UnityEngine;
using Xunit;

public class GameOverTests : Play
{
    /// <summary>
    /// Crashes the player into the third ice wall and steps until GM reports the death, giving
    /// RunUntil two seconds.
    /// </summary>
    void Die()
    {
        Ahead(LevelManager.Instance.IceWall[2], 0);
        RunUntil(() => GM.PlayerDead, 2f);
    }

    static RectTransform Dialog { get { return Find<EndGameDialog>().GetComponent<RectTransform>(); } }

    [Fact]
    public void EndDialogShowsScoreAndSavesHighScoreThenRestarts()
    {
        ToEndless();
        Assert.Equal(1050f, Dialog.anchoredPosition.y);
        // 40 has to beat the stored high score, because the test expects it saved under HighScore
        // and the high-score text shown.
        GM.Score = 40;
        var output = Listen();
        Die();
        RunUntil(() => Dialog.anchoredPosition.y == 0, 2f);
        Assert.Equal("40", Engine.Find("EndScore").GetComponent<UnityEngine.UI.Text>().text);
        Assert.True(Engine.Find("HighScoreText").activeSelf);
        Assert.Equal(40, PlayerPrefs.GetInt("HighScore"));
        Assert.Contains("[audio] play EndGameDialog: highscore", output.ToString());
        Find<EndGameDialog>().RestartGame();
        // A single step after RestartGame is expected to finish the reload, with the death flag
        // and the score reset.
        Engine.Step();
        Assert.Equal("Endless", Application.loadedLevelName);
        Assert.False(GM.PlayerDead);
        Assert.Equal(0, GM.Score);
        Engine.Run(1f);
        Assert.True(GM.pm.MyTransform.position.y > 2f);
        Assert.True(LevelManager.Instance.transform.position.y > GM.pm.MyTransform.position.y + 10);
    }

    [Fact]
    public void EndDialogMainMenuAndTapBeforeDialog()
    {
        ToEndless();
        Die();
        RunUntil(() => Dialog.anchoredPosition.y == 0, 2f);
        Find<EndGameDialog>().GoToMainMenu();
        Engine.Step();
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Find<PlayButton>().StartGame();
        Engine.Step();
        Engine.Step();
        Die();
        // The player holds no golden fish, so a tap while GM waits for respawn, before the dialog
        // has come down, leads back to the main menu.
        RunUntil(() => GM.WaitingForRespawn, 2f);
        Input.Click();
        Engine.Step();
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void HighScoreOnlyWhenStrictlyHigher()
    {
        ToEndless();
        PlayerPrefs.SetInt("HighScore", 100);
        GM.Score = 100;
        EndGameDialog dialog = Find<EndGameDialog>();
        dialog.Show();
        Assert.False(Engine.Find("HighScoreText").activeSelf);
        Assert.Equal(100, PlayerPrefs.GetInt("HighScore"));
        GM.Score = 101;
        dialog.Show();
        Assert.True(Engine.Find("HighScoreText").activeSelf);
        Assert.Equal(101, PlayerPrefs.GetInt("HighScore"));
    }

    [Fact]
    public void EndDialogFourLayouts()
    {
        ToEndless();
        EndGameDialog dialog = Find<EndGameDialog>();
        RectTransform div = Rect("Div");
        Action<int, bool, float, float> check = (score, canEarn, height, divY) =>
        {
            // This is reset on each call because Show saves a beaten score: after check(60, ...)
            // stores 60, a second 60 would no longer beat it.
            PlayerPrefs.SetInt("HighScore", 50);
            GM.Score = score;
            GM.LastFishEarned = canEarn ? DateTime.Now.AddSeconds(-30) : DateTime.Now;
            dialog.Show();
            Assert.Equal(height, Dialog.sizeDelta.y);
            Assert.Equal(divY, div.anchoredPosition.y);
            Assert.Equal(canEarn, Engine.Find("EarnFishButton").activeSelf);
        };
        // Beating 50 with a fish to earn gives height 950 and the divider at 0. Beating only gives
        // 750 with the divider at -70. Earning only gives 810 with it at 65, and neither gives 650
        // with it at 0.
        check(60, true, 950, 0);
        check(60, false, 750, -70);
        check(10, true, 810, 65);
        check(10, false, 650, 0);
    }

    [Fact]
    public void CanEarnFishConditions()
    {
        ToEndless();
        Assert.False(GM.CanEarnFish());
        GM.LastFishEarned = DateTime.Now.AddSeconds(-21);
        Assert.True(GM.CanEarnFish());
        GM.AddGoldenFish();
        Assert.False(GM.CanEarnFish());
    }

    [Fact]
    public void AdFromEndDialogEarnsGoldenFish()
    {
        ToEndless();
        GM.LastFishEarned = DateTime.Now.AddSeconds(-30);
        Die();
        RunUntil(() => Dialog.anchoredPosition.y == 0, 2f);
        Engine.Step();
        EarnFishButton earn = Find<EarnFishButton>();
        Assert.NotNull(earn);
        earn.EarnFish();
        Assert.Equal(1, GM.GoldenFishes);
        Assert.Equal(1, PlayerPrefs.GetInt("GoldenFishes"));
        Assert.False(earn.gameObject.activeSelf);
    }
}
