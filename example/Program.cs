/*
 * Runs the game from a script on standard input: it registers the scenes, starts the first one,
 * then reads one command per line and turns it into simulated input, button calls, timed runs of
 * the engine or printed reports. Each command is echoed before its output, so the console output
 * reads as a transcript. Button names map to actions in a case-insensitive table, and each action
 * finds the live component and calls its handler. The loop ends on end of input, on "quit", or
 * once Engine.QuitRequested becomes true.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts the game the way Unity would (StartScene, or the scene named as the argument), then reads
/// commands from standard input: wait, key, swipe, tap, click, show, state, quit.
/// </summary>
public static class Program
{
    /// <summary>
    /// Each action finds its component at the time of the click, and the ?. skips the call when
    /// Find returns null. Restart and MainMenu pick EndGameDialog after a death and PauseMenu
    /// otherwise, because both dialogs offer these two buttons.
    /// </summary>
    static readonly Dictionary<string, Action> buttons = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase)
    {
        { "Logo", () => Find<MainMenuLoader>()?.LoadMainMenu() },
        { "Play", () => Find<PlayButton>()?.StartGame() },
        { "Music", () => Find<MusicButton>()?.ToggleMusic() },
        { "Sound", () => Find<SoundButton>()?.ToggleSound() },
        { "Settings", () => Find<SettingsDialog>()?.ShowDialog() },
        { "SettingsHide", () => Find<SettingsDialog>()?.HideDialog() },
        { "Credits", () => Find<CreditsDialog>()?.ShowDialog() },
        { "CreditsHide", () => Find<CreditsDialog>()?.HideDialog() },
        { "Tutorial", () => Find<TutorialButton>()?.ShowTutorialDialog() },
        { "TutorialHide", () => Find<TutorialButton>()?.HideTutorialDialog() },
        { "StudioSite", () => Link("StudioSite")?.GoToLormeLorSite() },
        { "Twitter", () => Link("Twitter")?.GoToTwitter() },
        { "Facebook", () => Link("Facebook")?.GoToFacebook() },
        { "Youtube", () => Link("Youtube")?.GoToYoutube() },
        { "Incompetech", () => Link("Incompetech")?.GoToIncompetech() },
        { "FreeSfx", () => Link("FreeSfx")?.GoToFreeSfx() },
        { "Quit", () => Find<QuitButton>()?.QuitGame() },
        { "DismissArea", DismissQuitDialog },
        { "Pause", () => Find<PauseButton>()?.TogglePause() },
        { "Restart", () => { if (GameManager.Instance.PlayerDead) Find<EndGameDialog>()?.RestartGame(); else Find<PauseMenu>()?.RestartGame(); } },
        { "MainMenu", () => { if (GameManager.Instance.PlayerDead) Find<EndGameDialog>()?.GoToMainMenu(); else Find<PauseMenu>()?.GoToMainMenu(); } },
        { "Earn", () => Find<EarnFishButton>()?.EarnFish() },
    };

    public static void Main(string[] args)
    {
        // Values such as HighScore go to a file in the working directory, so runs started from the
        // same directory share saved preferences.
        PlayerPrefs.FilePath = Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.txt");
        Engine.Paced = true;
        // Comes before Engine.Start, because Start loads a scene by a name that only Register
        // makes known.
        Scenes.Register();
        Engine.Start(args.Length > 0 ? args[0] : null);
        string line;
        // The quit flag is checked before each read, so a command that quits the game stops the
        // loop before the next line is read.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Only the first two words are used: "wait 1.5 extra" still waits 1.5 seconds.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped and not echoed.
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            string arg = words.Length > 1 ? words[1] : "";
            switch (words[0].ToLowerInvariant())
            {
                case "quit": return;
                case "wait":
                    float seconds;
                    // Parsing with the invariant culture makes "1.5" work whatever the system
                    // locale is; "1,5" is rejected.
                    if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) Engine.Run(seconds);
                    else Console.WriteLine("wait takes a number of seconds, e.g. wait 1.5");
                    break;
                case "key":
                    KeyCode key;
                    // Key names ignore case, so "key escape" gives KeyCode.Escape. The single
                    // Engine.Step lets game code see the press.
                    if (Enum.TryParse(arg, true, out key)) { Input.PressKey(key); Engine.Step(); }
                    else Console.WriteLine("unknown key " + arg);
                    break;
                // Any argument other than "left", including none, swipes right.
                case "swipe": Swipe(arg == "left" ? -1 : 1); break;
                case "tap": Input.Click(); Engine.Step(); break;
                case "click":
                    Action click;
                    // Unknown button names print a message and advance no frame.
                    if (buttons.TryGetValue(arg, out click)) { click(); Engine.Step(); }
                    else Console.WriteLine("unknown button " + arg);
                    break;
                case "show": Show(arg); break;
                case "state": State(); break;
                default: Console.WriteLine("commands: wait S, key NAME, swipe left|right, tap, click BUTTON, show NAME, state, quit"); break;
            }
        }
    }

    /// <summary>
    /// Prints the class name and the scene when no object of that type is found, so a click on a
    /// button that is missing from the current scene explains itself.
    /// </summary>
    static T Find<T>() where T : UnityEngine.Object
    {
        T found = UnityEngine.Object.FindObjectOfType<T>();
        if (!found) Console.WriteLine("no active " + typeof(T).Name + " in " + Application.loadedLevelName);
        return found;
    }

    /// <summary>
    /// Prefers the object with exactly this name. Otherwise it falls back to any UILinkButton at
    /// all. A named object without the component gives null, and the call is skipped without a
    /// message.
    /// </summary>
    static UILinkButton Link(string name)
    {
        GameObject go = GameObject.Find(name);
        return go ? go.GetComponent<UILinkButton>() : Find<UILinkButton>();
    }

    // The quit dialog's full-screen dismiss button hides the dialog and itself.
    static void DismissQuitDialog()
    {
        // QuitDialog and DismissArea are direct children of the MainMenu canvas, because FindChild
        // only looks one level down.
        GameObject canvas = GameObject.Find("Canvas");
        Transform quit = canvas ? canvas.transform.FindChild("QuitDialog") : null;
        if (!quit) { Console.WriteLine("no quit dialog in " + Application.loadedLevelName); return; }
        quit.gameObject.SetActive(false);
        canvas.transform.FindChild("DismissArea").gameObject.SetActive(false);
    }

    static void Swipe(int direction)
    {
        // Integer halves of the screen size: on an 800 by 600 screen, middle is (400, 300) and
        // offset is (200, 0). A left swipe then begins at x 600 and ends at x 200.
        Vector2 middle = new Vector2(Screen.width / 2, Screen.height / 2);
        Vector2 offset = new Vector2(Screen.width / 4, 0);
        Input.AddTouch(direction < 0 ? middle + offset : middle - offset, TouchPhase.Began);
        // The Began and Ended touches arrive in separate steps.
        Engine.Step();
        Input.AddTouch(direction < 0 ? middle - offset : middle + offset, TouchPhase.Ended);
        Engine.Step();
    }

    static void Show(string name)
    {
        GameObject go = Engine.Find(name);
        if (!go) { Console.WriteLine("no object named " + name); return; }
        // activeSelf can be true while activeInHierarchy is false, when a parent is inactive, so
        // both are shown.
        string text = name + ": active " + go.activeInHierarchy + " (self " + go.activeSelf + "), position " + go.transform.position;
        RectTransform rt = go.GetComponent<RectTransform>();
        if (rt) text += ", anchoredPosition " + rt.anchoredPosition;
        Text t = go.GetComponent<Text>();
        // Line breaks are escaped so each report stays on one line.
        if (t) text += ", text \"" + t.text.Replace("\n", "\\n") + "\"";
        Image image = go.GetComponent<Image>();
        if (image) text += ", sprite " + (image.sprite ? image.sprite.name : "none");
        SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
        if (sr) text += ", sprite shown " + sr.enabled + ", color " + sr.color;
        // Image and Text are both Graphic, so they also report a vertex count.
        Graphic g = go.GetComponent<Graphic>();
        if (g) text += ", vertices " + g.vertexCount;
        Console.WriteLine(text);
    }

    static void State()
    {
        GameManager gm = GameManager.Instance;
        if (!gm) { Console.WriteLine("scene " + Application.loadedLevelName + ", no GameManager"); return; }
        // The high score comes from the saved preferences, not from the GameManager. During a
        // tutorial pause, the report also gives the movement the hand expects.
        Console.WriteLine(string.Format("scene {0}, score {1}, multiplier {2}, streak {3}, high score {4}, golden fishes {5}, dead {6}, waiting for respawn {7}, pause {8}",
            Application.loadedLevelName, gm.Score, gm.ScoreMultiplier, gm.FishPickupStreak, PlayerPrefs.GetInt("HighScore"), gm.GoldenFishes,
            gm.PlayerDead, gm.WaitingForRespawn, gm.PauseState == PauseType.Tutorial ? "Tutorial (the hand shows " + gm.tutorialHand.CorrectMovement + ")" : gm.PauseState.ToString()));
        Console.WriteLine("status effects: " + (gm.playerStatus.StatusEffects.Count == 0 ? "none"
            : string.Join(", ", gm.playerStatus.StatusEffects.Select(e => e.GetType().Name + " " + e.TimeLeft.TotalSeconds.ToString("0.0") + " s left"))));
        // Player details are printed only when the GameManager holds both a player and its
        // movement.
        if (gm.Player && gm.pm)
            Console.WriteLine(string.Format("player x {0:0.00}, y {1:0.00}, lane {2}, speed x{3}, objects spawned {4}",
                gm.pm.MyTransform.position.x, gm.pm.MyTransform.position.y, gm.pm.TargetLane, gm.pm.SpeedMultiplier, LevelManager.Instance.GetSpawnedCount()));
    }
}
