using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does (its scene builders, the stand-in's frames unpaced), with
/// a fresh prefs file for each test.
/// </summary>
public class Play : IDisposable
{
    public Play()
    {
        Engine.Reset();
        Engine.Paced = false;
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
        Scenes.Register();
    }

    readonly TextWriter _console = Console.Out;

    public void Dispose()
    {
        Console.SetOut(_console);
        File.Delete(PlayerPrefs.FilePath);
    }

    /// <summary>From now on the printed lines (audio, URLs, logs) are kept and returned here.</summary>
    public StringWriter Listen()
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        return output;
    }

    public static GameManager GM { get { return GameManager.Instance; } }

    /// <summary>Opens MainMenu through StartScene, with the tutorial switched on or off.</summary>
    public void ToMainMenu(bool tutorial = false)
    {
        PlayerPrefs.SetInt("ShowTutorial", tutorial ? 1 : 0);
        Engine.Start();
        Engine.Run(3.1f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    public void ToEndless(bool tutorial = false)
    {
        ToMainMenu(tutorial);
        UnityEngine.Object.FindObjectOfType<PlayButton>().StartGame();
        Engine.Step();
        Assert.Equal("Endless", Application.loadedLevelName);
        Engine.Step();
    }

    public static void Press(KeyCode key)
    {
        Input.PressKey(key);
        Engine.Step();
    }

    /// <summary>Runs frames until the condition holds; fails after the given game time.</summary>
    public static void RunUntil(Func<bool> condition, float seconds = 10f)
    {
        for (int i = 0; i < seconds * 60 && !condition(); i++) Engine.Step();
        Assert.True(condition(), "condition not met in " + seconds + " s");
    }

    public static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    public static RectTransform Rect(string name)
    {
        return Engine.Find(name).GetComponent<RectTransform>();
    }

    /// <summary>Puts a copy of a prefab ahead of the player, in the lane at x.</summary>
    public static GameObject Ahead(GameObject prefab, float x, float distance = 1.5f)
    {
        Vector3 p = GM.Player.transform.position;
        return prefab.Spawn(new Vector3(x, p.y + distance, -2));
    }
}
