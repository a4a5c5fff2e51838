/*
 * Covers start-up: the logo scene moving to MainMenu on its timer or on request, levels started
 * directly falling back to StartScene, and managers kept across loads as single instances.
 */
using UnityEngine;
using Xunit;

public class StartupTests : Play
{
    [Fact]
    public void LogoThenMainMenuWithManagersKept()
    {
        Engine.Start();
        Assert.Equal("StartScene", Application.loadedLevelName);
        GameManager gm = GameManager.Instance;
        // The timed switch to MainMenu happens between 2.9 and 3.1 s of game time, with the same
        // GameManager throughout.
        Engine.Run(2.9f);
        Assert.Equal("StartScene", Application.loadedLevelName);
        Engine.Run(0.2f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Same(gm, GameManager.Instance);
        Assert.True(AudioManager.Instance && InputManager.Instance && LevelManager.Instance && EffectsManager.Instance);
    }

    [Fact]
    public void ClickOnLogoSkipsTheWait()
    {
        Engine.Start();
        Engine.Step();
        Find<MainMenuLoader>().LoadMainMenu();
        Engine.Step();
        Assert.Equal("MainMenu", Application.loadedLevelName);
        // After a skip, the game stays on MainMenu past the 3 s timer.
        Engine.Run(3.5f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void EndlessOrMainMenuWithoutManagersGoToStartScene()
    {
        var output = Listen();
        // Starting Endless without managers must redirect to StartScene and print no exception.
        // The engine is reset and registered again before MainMenu is tried.
        Engine.Start("Endless");
        Engine.Step();
        Assert.Equal("StartScene", Application.loadedLevelName);
        Assert.DoesNotContain("Exception", output.ToString());
        Engine.Reset();
        Scenes.Register();
        Engine.Start("MainMenu");
        Engine.Step();
        Assert.Equal("StartScene", Application.loadedLevelName);
    }

    [Fact]
    public void SecondManagerIsDestroyed()
    {
        ToMainMenu();
        GameManager first = GameManager.Instance;
        Application.LoadLevel("StartScene");
        Engine.Step();
        // Reloading StartScene must leave the original GameManager and exactly one GameManager and
        // one LevelManager.
        Engine.Step();
        Assert.Same(first, GameManager.Instance);
        Assert.Single(Resources.FindObjectsOfTypeAll<GameManager>());
        Assert.Single(Resources.FindObjectsOfTypeAll<LevelManager>());
    }
}
