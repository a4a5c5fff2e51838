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
        Engine.Run(2.9f);
        Assert.Equal("StartScene", Application.loadedLevelName);
        Engine.Run(0.2f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Same(gm, GameManager.Instance);
        Assert.True(AudioManager.Instance && InputManager.Instance && LevelManager.Instance && EffectsManager.Instance);
    }
}
