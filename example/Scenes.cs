/*
 * Builds the objects of each scene in code. Register first makes every prefab once and keeps them
 * in static fields, then registers a builder for each scene name. The StartScene builder hands
 * these prefabs to the level, effects and audio managers, and the MainMenu and Endless builders
 * make their canvases and scripts. Small helpers (Make, UI, Box, Source, Sprite, Tiles) build
 * objects with their components, colliders and placeholder assets. Register must run before
 * Engine.Start loads any scene.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// The host's part that Unity's scene files would play: builds the prefabs and, on each load, the
/// objects of StartScene, MainMenu and Endless from the game's own classes. Sprites and clips are
/// blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The pooled sound player's component. AudioManager and EffectsManager both get it from here.
    /// </summary>
    static AudioEntity audioEntity;
    /// <summary>
    /// Filled once by BuildPrefabs and read by BuildStartScene.
    /// </summary>
    static GameObject walrus, seal, normalFish, squidFish, poisonFish, goldFish, waterSplash, crash, sparkle, poison;
    static GameObject[] snowTiles, waterTiles, iceHoles, shoreTiles, floatingIce, iceWalls;

    public static void Register()
    {
        // Runs before any scene builder is registered, so the prefab fields are set by the time a
        // scene is built.
        BuildPrefabs();
        Engine.RegisterScene("StartScene", BuildStartScene);
        Engine.RegisterScene("MainMenu", BuildMainMenu);
        Engine.RegisterScene("Endless", BuildEndless);
    }

    /// <summary>
    /// With a parent, the object is placed at the parent's origin. Without one, it keeps the
    /// position the constructor gives it.
    /// </summary>
    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        if (parent != null)
        {
            go.transform.parent = parent;
            go.transform.localPosition = Vector3.zero;
        }
        return go;
    }

    /// <summary>
    /// UI("Play", canvas, Image, PlayButton) creates the object with RectTransform, Image and
    /// PlayButton, in that order.
    /// </summary>
    static GameObject UI(string name, Transform parent, params Type[] components)
    {
        Type[] all = new Type[components.Length + 1];
        all[0] = typeof(RectTransform);
        components.CopyTo(all, 1);
        return Make(name, parent, all);
    }

    /// <summary>
    /// Returns the collider so callers can set its offset.
    /// </summary>
    static BoxCollider2D Box(GameObject go, float width, float height, bool trigger)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// The clip is a blank placeholder named clip, with a length in seconds.
    /// </summary>
    static AudioSource Source(GameObject go, string clip, float length)
    {
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = new AudioClip(clip, length);
        return source;
    }

    /// <summary>
    /// Makes an unparented object whose sprite has the object's name.
    /// </summary>
    static GameObject Sprite(string name, string tag = "Untagged")
    {
        GameObject go = Make(name, null, typeof(SpriteRenderer));
        go.tag = tag;
        go.GetComponent<SpriteRenderer>().sprite = new Sprite(name);
        return go;
    }

    /// <summary>
    /// The index is copied into n so each lambda keeps its own number even if BuildPrefab runs it
    /// later. For example, Tiles("IceWall", 3, ...) builds IceWall0, IceWall1 and IceWall2.
    /// </summary>
    static GameObject[] Tiles(string name, int count, Func<string, GameObject> build)
    {
        GameObject[] tiles = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            int n = i;
            tiles[i] = Engine.BuildPrefab(() => build(name + n));
        }
        return tiles;
    }

    static void BuildPrefabs()
    {
        // AudioSource is listed before AudioEntity, which requires it.
        audioEntity = Engine.BuildPrefab(() => Make("AudioEntity", null, typeof(AudioSource), typeof(AudioEntity))).GetComponent<AudioEntity>();

        // The walrus moves between sleeping and awake states: Idle leads back to Idle, WakeUp and
        // Blink lead to IdleAwake, and GoBackToSleep leads to Idle.
        walrus = Engine.BuildPrefab(() =>
        {
            GameObject go = Sprite("Walrus", "Walrus");
            Animator a = go.AddComponent<Animator>();
            a.AddState("Idle", 2f, "Idle", "PlaySnoreSound");
            a.AddState("WakeUp", 0.5f, "IdleAwake");
            a.AddState("IdleAwake");
            a.AddState("Blink", 0.2f, "IdleAwake");
            a.AddState("GoBackToSleep", 0.5f, "Idle");
            Source(go, "walrus_snore", 1.5f);
            go.AddComponent<Walrus>();
            // A solid collider the same 3 by 0.8 size as an ice hole's trigger.
            Box(go, 3f, 0.8f, false);
            return go;
        });
        seal = Engine.BuildPrefab(() =>
        {
            GameObject go = Sprite("Seal", "Seal");
            go.AddComponent<Animator>().AddState("Seal_Walk", 1f, "Seal_Walk");
            go.AddComponent<SealAI>().Speed = 1f;
            Box(go, 1f, 0.6f, false);
            return go;
        });
        // Three solid ice wall prefabs, tagged IceWall.
        iceWalls = Tiles("IceWall", 3, name =>
        {
            GameObject go = Sprite(name, "IceWall");
            go.AddComponent<IceWall>();
            Box(go, 3f, 0.6f, false);
            return go;
        });
        // Shared by ice holes and water tiles. Both are triggers tagged Water with a PoolOfWater.
        Func<string, GameObject> water = name =>
        {
            GameObject go = Sprite(name, "Water");
            go.AddComponent<PoolOfWater>();
            // "IceHole2" gets a 3 by 0.8 box and "WaterTile0" a 1 by 1 box.
            Box(go, name.StartsWith("IceHole") ? 3f : 1f, name.StartsWith("IceHole") ? 0.8f : 1f, true);
            return go;
        };
        iceHoles = Tiles("IceHole", 3, water);
        waterTiles = Tiles("WaterTile", 2, water);
        // Snow, shore and floating ice tiles (4, 12 and 3 of them) are bare sprites with no
        // collider or script.
        snowTiles = Tiles("SnowTile", 4, name => Sprite(name));
        shoreTiles = Tiles("ShoreTile", 12, name => Sprite(name));
        floatingIce = Tiles("FloatingIce", 3, name => Sprite(name));

        // Every pickup is a 0.6 by 0.6 trigger tagged Pickup. Only the script type tells the
        // pickups apart.
        Func<string, Type, GameObject> pickup = (name, script) =>
        {
            GameObject go = Sprite(name, "Pickup");
            go.AddComponent(script);
            Box(go, 0.6f, 0.6f, true);
            return go;
        };
        normalFish = Engine.BuildPrefab(() => pickup("NormalFish", typeof(Fish)));
        squidFish = Engine.BuildPrefab(() => pickup("SquidFish", typeof(Squid)));
        poisonFish = Engine.BuildPrefab(() => pickup("PoisonFish", typeof(PoisonFish)));
        goldFish = Engine.BuildPrefab(() => pickup("GoldFish", typeof(GoldFish)));

        // An effect plays its state once, with its sound, then its idle state.
        Func<string, string, string, Type, GameObject> effect = (name, idle, clip, script) =>
        {
            GameObject go = Sprite(name);
            Animator a = go.AddComponent<Animator>();
            a.AddState(idle);
            // The state named after the effect, such as WaterSplash, lasts 0.5 seconds, the same
            // length as its clip.
            a.AddState(name, 0.5f, idle);
            Source(go, clip, 0.5f);
            go.AddComponent(script);
            return go;
        };
        waterSplash = Engine.BuildPrefab(() => effect("WaterSplash", "WaterIdle", "water_splash", typeof(WaterSplash)));
        crash = Engine.BuildPrefab(() => effect("Crash", "CrashIdle", "crash", typeof(CrashEffect)));
        // A particle burst with no sprite. Respawning spawns it.
        sparkle = Engine.BuildPrefab(() => Make("Sparkle", null, typeof(ParticleSystem), typeof(ParticleSystemRenderer), typeof(CollectParticle)));
        poison = Engine.BuildPrefab(() => Make("Poison", null, typeof(SpriteRenderer), typeof(PoisonSmokePuff)));
    }

    static void BuildStartScene()
    {
        // PlayerStatus sits on the GameManager's own object. StartScene builds the managers
        // because a Manager's first instance survives later scene loads.
        GameManager gm = Make("GameManager", null, typeof(PlayerStatus)).AddComponent<GameManager>();
        gm.UnityAdsAndroidAppID = "1000000";

        AudioManager am = Make("AudioManager", null).AddComponent<AudioManager>();
        am.Mixer = new AudioMixer("Mixer");
        am.MusicMixer = new AudioMixerGroup("Music");
        am.SoundMixer = new AudioMixerGroup("Sound");
        am.CollectMixer = new AudioMixerGroup("Collect");
        // The pooled prefab that sound effects are spawned from.
        am.audioEntity = audioEntity;
        am.FishPickupSound = new AudioClip("fish_pickup", 0.3f);
        am.RottenFishPickupSound = new AudioClip("rotten_fish_pickup", 0.3f);
        am.SquidPickupSound = new AudioClip("squid_pickup", 0.3f);
        am.GoldFishPickupSound = new AudioClip("goldfish_pickup", 0.5f);
        am.PlayerMovementSound = new AudioClip("player_move", 0.2f);
        am.CrashedDashWobble = new AudioClip("crashed_dash_wobble", 0.6f);
        // Four water ambience clips, one wind clip and two seal clips, each a placeholder.
        am.WaterAmbient = new AudioClip[4];
        for (int i = 0; i < 4; i++) am.WaterAmbient[i] = new AudioClip("water_ambient" + i, 4f);
        am.WindAmbient = new[] { new AudioClip("wind_ambient", 4f) };
        am.SealSounds = new[] { new AudioClip("seal0", 0.8f), new AudioClip("seal1", 0.8f) };
        // As a child of the AudioManager, the camera survives scene loads with it. The MainCamera
        // tag is what lets Camera.main find it.
        GameObject cam = Make("Main Camera", am.transform, typeof(Camera));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        // Music plays from the camera through the music group. A respawn restarts this source when
        // music is on.
        Source(cam, "music", 120f).outputAudioMixerGroup = am.MusicMixer;

        GameObject input = Make("InputManager", null);
        // Escape acts as the back key and F12 takes a screenshot.
        input.AddComponent<InputManager>().BackKeyCode = KeyCode.Escape;
        input.AddComponent<ScreenshotKey>().TriggerKey = KeyCode.F12;

        // The level manager gets every tile, obstacle and pickup prefab to spawn from.
        LevelManager lm = Make("LevelManager", null).AddComponent<LevelManager>();
        lm.SnowTiles = snowTiles;
        lm.WaterTiles = waterTiles;
        lm.IceHoles = iceHoles;
        lm.ShoreTiles = shoreTiles;
        lm.FloatingIce = floatingIce;
        lm.IceWall = iceWalls;
        lm.Seal = seal;
        lm.Walrus = walrus;
        lm.NormalFish = normalFish;
        lm.SquidFish = squidFish;
        lm.PoisonFishObject = poisonFish;
        lm.GoldFishObject = goldFish;
        // Meets the player's LevelSpawner box well to the left of the lanes.
        Box(lm.gameObject, 6f, 1f, true).offset = new Vector2(-20f, 0f);

        EffectsManager em = Make("EffectsManager", null).AddComponent<EffectsManager>();
        em.WaterSplashEffect = waterSplash;
        em.CrashEffect = crash;
        em.SparkleEffect = sparkle;
        em.PoisonEffect = poison;
        // EffectsManager takes the GameObject, not the AudioEntity component.
        em.AudioEntityEffect = audioEntity.gameObject;

        // The "Logo" button finds this loader through Find.
        Make("Logo", null, typeof(SpriteRenderer), typeof(MainMenuLoader));
    }

    static void BuildMainMenu()
    {
        Transform canvas = UI("Canvas", null, typeof(Canvas)).transform;
        UI("Play", canvas, typeof(Image), typeof(PlayButton));
        MusicButton music = UI("Music", canvas, typeof(Image)).AddComponent<MusicButton>();
        music.MusicOnImage = new Sprite("music_on");
        music.MusicOffImage = new Sprite("music_off");
        SoundButton sound = UI("Sound", canvas, typeof(Image)).AddComponent<SoundButton>();
        sound.SoundOnImage = new Sprite("sound_on");
        sound.SoundOffImage = new Sprite("sound_off");

        GameObject settings = UI("SettingsDialog", canvas, typeof(Image));
        // Both dialogs start at anchored y 1024. The show command prints anchoredPosition, so a
        // dialog's movement can be followed.
        settings.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 1024);
        SettingsDialog sd = settings.AddComponent<SettingsDialog>();
        sd._movementSpeed = 10f;
        // Dismiss areas are inactive siblings on the canvas, not children of their dialogs.
        sd.DismissAreaObject = UI("SettingsDismissArea", canvas);
        sd.DismissAreaObject.SetActive(false);

        GameObject credits = UI("CreditsDialog", canvas, typeof(Image));
        credits.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 1024);
        CreditsDialog cd = credits.AddComponent<CreditsDialog>();
        cd._movementSpeed = 10f;
        // The credits text scrolls at speed 30 inside the credits dialog.
        cd.ContentPanel = UI("ContentPanel", credits.transform, typeof(Text)).GetComponent<RectTransform>();
        cd.ContentPanel.gameObject.AddComponent<CreditsScrolling>().ScrollSpeed = 30f;
        cd.DismissAreaObject = UI("CreditsDismissArea", canvas);
        cd.DismissAreaObject.SetActive(false);

        GameObject tutorial = UI("TutorialDialog", canvas, typeof(Image), typeof(TutorialDialog));
        UI("TutorialButton", canvas, typeof(Image)).AddComponent<TutorialButton>().tutorialDialog = tutorial;

        // The dialog and its QuitButton start inactive, so "click Quit" finds no active QuitButton
        // until the dialog is shown. DismissQuitDialog relies on the names QuitDialog and
        // DismissArea.
        GameObject quit = UI("QuitDialog", canvas, typeof(Image));
        UI("QuitButton", quit.transform, typeof(Image), typeof(QuitButton));
        quit.SetActive(false);
        UI("DismissArea", canvas, typeof(Image)).SetActive(false);
        UI("LoadingScreen", canvas, typeof(Image), typeof(LoadingScreen));
        // The link objects take the same names as the button keys, so Link finds each one by name.
        foreach (string link in new[] { "StudioSite", "Twitter", "Facebook", "Youtube", "Incompetech", "FreeSfx" })
            UI(link, canvas, typeof(Image), typeof(UILinkButton));

        Make("MainMenuLoader", null, typeof(MainMenuLoader));
    }

    static void BuildEndless()
    {
        // The player starts at z -1, between the camera at -10 and z 0.
        GameObject player = Make("Player", null, typeof(SpriteRenderer), typeof(Rigidbody2D));
        player.tag = "Player";
        player.transform.position = new Vector3(0, 0, -1);
        // At SpeedMultiplier 1, the player moves 3 units up each second.
        player.AddComponent<PlayerMovement>().ForwardSpeed = 3f;
        Box(player, 0.6f, 0.6f, false);
        // Spans 2 to 12 units ahead of the player, 20 units to the left of the lanes.
        GameObject spawner = Make("LevelSpawner", player.transform);
        // As a child made with Make, the spawner starts at the player's origin and moves with it.
        spawner.tag = "LevelSpawner";
        Box(spawner, 6f, 10f, true).offset = new Vector2(-20f, 7f);

        Transform canvas = UI("Canvas", null, typeof(Canvas)).transform;
        UI("ScoreCounter", canvas, typeof(Text), typeof(NicerOutline), typeof(ScoreCounter));
        UI("ScorePopup", canvas, typeof(Text), typeof(ScorePopup));

        GameObject pauseMenu = UI("PauseMenu", canvas, typeof(Image));
        // The pause menu starts at anchored y 1050.
        pauseMenu.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 1050);
        pauseMenu.AddComponent<PauseMenu>().scoreText = UI("PauseHighScore", pauseMenu.transform, typeof(Text)).GetComponent<Text>();
        UI("PauseButton", canvas, typeof(Image)).AddComponent<PauseButton>().PauseMenuGO = pauseMenu;

        GameObject end = UI("EndGameDialog", canvas, typeof(Image));
        end.tag = "EndGameDialogObject";
        // A 1.5-second highscore clip sits on the end-of-game dialog itself.
        Source(end, "highscore", 1.5f);
        EndGameDialog dialog = end.AddComponent<EndGameDialog>();
        dialog.scoreCounter = UI("EndScore", end.transform, typeof(Text)).GetComponent<Text>();
        // The earn button, the high score text and the divider are children of the end dialog, so
        // they are hidden or shown with it.
        dialog.EarnGo = UI("EarnFishButton", end.transform, typeof(Image), typeof(EarnFishButton));
        dialog.HighscoreGo = UI("HighScoreText", end.transform, typeof(Text), typeof(HighScoreText));
        dialog.DivGo = UI("Div", end.transform, typeof(Image));

        UI("DebugStatText", canvas, typeof(Text), typeof(DebugStatText));

        // Made with Make, not UI, so the hand has no RectTransform although it sits under the
        // canvas. The state command reports the movement it shows.
        GameObject hand = Make("HandIcon", canvas, typeof(SpriteRenderer));
        Animator handAnimator = hand.AddComponent<Animator>();
        handAnimator.AddState("hand_finger_up");
        handAnimator.AddState("hand_finger_down");
        hand.AddComponent<TutorialHand>().speed = 5f;
        Make("Trail", hand.transform, typeof(TrailRenderer));

        // Endless has its own MainMenuLoader, so "click Logo" works here too.
        Make("MainMenuLoader", null, typeof(MainMenuLoader));
    }
}
