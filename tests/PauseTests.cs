/*
 * Drives pausing through PauseButton, PauseMenu and GameManager.SetPauseState. It checks what a
 * menu pause freezes, how the menu slides, what its buttons load, and when a pause is refused. A
 * toggle to resume leaves PauseState at Menu until the slide-out finishes, so tests run 1.5 s of
 * game time before reading the state again.
 */
using UnityEngine;
using Xunit;

public class PauseTests : Play
{
    [Fact]
    public void PauseFreezesAndResumes()
    {
        ToEndless();
        PlayerPrefs.SetInt("HighScore", 77);
        GameObject seal = Ahead(LevelManager.Instance.Seal, 0, 6f);
        // A sparkle spawned before the pause must pause with the game and play again after it.
        ParticleSystem sparkle = EffectsManager.Instance.SparkleEffect.Spawn(Vector3.zero).GetComponent<ParticleSystem>();
        Assert.True(sparkle.isPlaying);
        Find<PauseButton>().TogglePause();
        Assert.Equal(PauseType.Menu, GM.PauseState);
        Assert.False(seal.GetComponent<Animator>().enabled);
        Assert.True(sparkle.isPaused);
        // During a menu pause the seal's Animator is disabled, but the hand icon's keeps running.
        Assert.True(Engine.Find("HandIcon").GetComponent<Animator>().enabled);
        float x = seal.transform.position.x;
        Engine.Run(1.5f);
        // While paused, the menu rests at y 10 and shows the high score saved in PlayerPrefs.
        Assert.Equal(10f, Rect("PauseMenu").anchoredPosition.y, 0);
        Assert.Equal("Highscore\n77", Engine.Find("PauseHighScore").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(x, seal.transform.position.x);
        // The second toggle keeps PauseState at Menu until the slide-out ends. It then becomes
        // None, with the menu back at y 1050.
        Find<PauseButton>().TogglePause();
        Assert.Equal(PauseType.Menu, GM.PauseState);
        Engine.Run(1.5f);
        Assert.Equal(PauseType.None, GM.PauseState);
        Assert.Equal(1050f, Rect("PauseMenu").anchoredPosition.y, 0);
        Assert.True(seal.GetComponent<Animator>().enabled);
        Assert.True(sparkle.isPlaying);
        // One step after resuming, the seal is moving again.
        Engine.Step();
        Assert.NotEqual(x, seal.transform.position.x);
        // A pause menu without its score text keeps the saved high score.
        Find<PauseMenu>().scoreText = null;
        Find<PauseButton>().TogglePause();
        Assert.Equal(77, PlayerPrefs.GetInt("HighScore"));
    }

    [Fact]
    public void PauseMenuRestartAndMainMenu()
    {
        ToEndless();
        Find<PauseButton>().TogglePause();
        Engine.Run(1f);
        Find<PauseMenu>().RestartGame();
        // Restart reloads Endless with PauseState cleared. Main menu does the same for MainMenu.
        Engine.Step();
        Assert.Equal("Endless", Application.loadedLevelName);
        Assert.Equal(PauseType.None, GM.PauseState);
        Engine.Step();
        Find<PauseButton>().TogglePause();
        Find<PauseMenu>().GoToMainMenu();
        Engine.Step();
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal(PauseType.None, GM.PauseState);
    }

    [Fact]
    public void NoPauseWhenDeadAndNoLaneInputInMenuPause()
    {
        ToEndless();
        Find<PauseButton>().TogglePause();
        // During a menu pause a lane key is ignored and the target lane stays 0.
        Press(KeyCode.LeftArrow);
        Assert.Equal(0f, GM.pm.TargetLane);
        // Killing the player clears the pause, and a menu pause asked for while dead is refused.
        GM.KillPlayer();
        Assert.Equal(PauseType.None, GM.PauseState);
        GM.SetPauseState(PauseType.Menu);
        Assert.Equal(PauseType.None, GM.PauseState);
    }
}
