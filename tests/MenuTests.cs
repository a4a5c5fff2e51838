/*
 * Runs the main menu and its buttons through the Play base class. Each test reaches MainMenu or
 * Endless with ToMainMenu or ToEndless, calls a button's handler directly rather than clicking it,
 * then steps or runs the engine. It then checks scene names, active objects, sprite names, saved
 * PlayerPrefs and captured console lines. Capture through Listen begins only at the call, so the
 * DoesNotContain checks see nothing printed earlier. Dialog slides are given two seconds of game
 * time before their anchored positions are read.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void PlayShowsLoadingScreenThenEndless()
    {
        ToMainMenu();
        // StartGame must show the loading screen at once and load Endless only on the next step,
        // so the activeSelf check has to come before Step.
        Find<PlayButton>().StartGame();
        Assert.True(Engine.Find("LoadingScreen").activeSelf);
        Engine.Step();
        Assert.Equal("Endless", Application.loadedLevelName);
        // GM.pm must be the PlayerMovement on the Player-tagged object of the newly loaded level.
        Assert.Equal(GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMovement>(), GM.pm);
        Assert.True(InputManager.Instance.MovementEnabled);
    }

    [Fact]
    public void MusicToggleIsSavedAndStopsCameraMusic()
    {
        ToMainMenu();
        AudioSource music = Camera.main.GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        MusicButton button = Find<MusicButton>();
        // The first toggle saves 0, stops the camera's AudioSource and switches the sprite. The
        // second toggle restores both sound and sprite.
        button.ToggleMusic();
        Assert.Equal(0, PlayerPrefs.GetInt("MusicEnabled"));
        Assert.False(music.isPlaying);
        Assert.Equal("music_off", button.GetComponent<Image>().sprite.name);
        button.ToggleMusic();
        Assert.True(music.isPlaying);
        Assert.Equal("music_on", button.GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void SoundOffSilencesEffects()
    {
        ToEndless();
        AudioManager.Instance.ToggleSound();
        Assert.Equal(0, PlayerPrefs.GetInt("SoundEnabled"));
        // Capture starts after sound is switched off, so only effect sounds from the run itself
        // are checked.
        var output = Listen();
        GM.pm.MoveLeft();
        // After one left move the player is in lane -2, so it scores the fish (10 points) and then
        // hits the wall 3 units ahead in that lane.
        Ahead(LevelManager.Instance.NormalFish, -2);
        Ahead(LevelManager.Instance.IceWall[0], -2, 3f);
        // Waits up to 5 s for death with the respawn wait over, then one more second so a late
        // end-of-game sound would still be caught.
        RunUntil(() => GM.PlayerDead && GM.WaitingForRespawn == false, 5f);
        Engine.Run(1f);
        Assert.Equal(10, GM.Score);
        Assert.DoesNotContain("[audio] play AudioEntity", output.ToString());
        Assert.DoesNotContain("[audio] play Crash", output.ToString());
        Assert.DoesNotContain("[audio] play EndGameDialog", output.ToString());
    }

    [Fact]
    public void SoundButtonSavesAndShowsState()
    {
        ToMainMenu();
        SoundButton button = Find<SoundButton>();
        button.ToggleSound();
        Assert.False(AudioManager.Instance.SoundEnabled);
        Assert.Equal("sound_off", button.GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void SettingsSlideInAndOut()
    {
        ToMainMenu();
        SettingsDialog dialog = Find<SettingsDialog>();
        // A Hide right after Show is expected to have no effect: two seconds later the dialog
        // rests open at y 220 with its dismiss area active.
        dialog.ShowDialog();
        dialog.HideDialog();
        Engine.Run(2f);
        Assert.Equal(220f, Rect("SettingsDialog").anchoredPosition.y);
        Assert.True(Engine.Find("SettingsDismissArea").activeSelf);
        // Hiding the open dialog deactivates the dismiss area at once and slides the dialog back
        // to y 1024.
        dialog.HideDialog();
        Assert.False(Engine.Find("SettingsDismissArea").activeSelf);
        Engine.Run(2f);
        Assert.Equal(1024f, Rect("SettingsDialog").anchoredPosition.y);
    }

    [Fact]
    public void CreditsScrollAndResetOnHide()
    {
        ToMainMenu();
        CreditsDialog dialog = Find<CreditsDialog>();
        dialog.ShowDialog();
        Engine.Run(2f);
        Assert.Equal(0f, Rect("CreditsDialog").anchoredPosition.y);
        // The content panel scrolls upward while the dialog is open. Hiding must return it to y 0
        // for the next showing.
        Assert.True(Rect("ContentPanel").anchoredPosition.y > 0);
        Assert.True(Engine.Find("CreditsDismissArea").activeSelf);
        dialog.HideDialog();
        Engine.Run(2f);
        Assert.Equal(1024f, Rect("CreditsDialog").anchoredPosition.y);
        Assert.Equal(0f, Rect("ContentPanel").anchoredPosition.y);
        Assert.False(Engine.Find("CreditsDismissArea").activeSelf);
    }

    [Fact]
    public void TutorialDialogHiddenAtLoadThenShownAndHidden()
    {
        ToMainMenu();
        GameObject dialog = Engine.Find("TutorialDialog");
        Assert.False(dialog.activeSelf);
        Find<TutorialButton>().ShowTutorialDialog();
        // activeInHierarchy requires the dialog's parents to be active as well, while hiding only
        // needs activeSelf to be false.
        Assert.True(dialog.activeInHierarchy);
        Find<TutorialButton>().HideTutorialDialog();
        Assert.False(dialog.activeSelf);
    }

    [Fact]
    public void LinkButtonsOpenSixPages()
    {
        ToMainMenu();
        var output = Listen();
        UILinkButton link = Find<UILinkButton>();
        link.GoToLormeLorSite();
        link.GoToTwitter();
        link.GoToFacebook();
        link.GoToYoutube();
        link.GoToIncompetech();
        link.GoToFreeSfx();
        // Splitting on the URL prefix gives one more piece than there are matches: six opened
        // pages give seven pieces.
        Assert.Equal(6, output.ToString().Split("[url] http").Length - 1);
        Assert.Contains("[url] http://www.freesfx.co.uk", output.ToString());
    }

    [Fact]
    public void BackKeyOpensQuitDialogAndQuitEndsProgram()
    {
        ToMainMenu();
        // On MainMenu, Escape opens the quit dialog and its dismiss area. Only QuitButton then
        // requests the quit.
        Press(KeyCode.Escape);
        Assert.True(Engine.Find("QuitDialog").activeSelf);
        Assert.True(Engine.Find("DismissArea").activeSelf);
        Find<QuitButton>().QuitGame();
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void BackKeyInEndlessGoesToMainMenuAndQuitDoesNothingThere()
    {
        ToEndless();
        // A QuitButton made on the fly in Endless must not request a quit.
        new GameObject("Quit").AddComponent<QuitButton>().QuitGame();
        Assert.False(Engine.QuitRequested);
        // In Endless, Escape loads MainMenu and leaves the quit dialog closed.
        Press(KeyCode.Escape);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.False(Engine.Find("QuitDialog").activeSelf);
    }
}
