/*
 * Keeps the state of a run as a Manager singleton: score, combo multiplier, pickup streak, golden
 * fish count, pause state and the player's death and respawn flags. Awake loads saved values from
 * PlayerPrefs and starts ads. OnLevelWasLoaded resets the run and finds the player and end dialog
 * in the Endless scene, and finds the loading screen in MainMenu. During play, AddScore grows the
 * multiplier with the pickup streak and a missed fish resets it through the Fish.OnMissedFish
 * event. KillPlayer spends a golden fish to allow one respawn, and score or fish changes notify
 * listeners through static events.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using System;

public class GameManager : Manager<GameManager> {
    public string UnityAdsAndroidAppID;
    public int Score;
    public int ScoreMultiplier;
    public int HighScore;
    public int FishPickupStreak;
    public PauseType PauseState;
    public bool ShowTutorial;

    public bool IsPaused {
        get {
            // Any PauseState other than None counts as paused, so both Tutorial and Menu pauses
            // report true.
            return PauseState != PauseType.None;
        }
        set {
        }
    }

    public PlayerStatus playerStatus;

    public bool PlayerDead;
    public bool WaitingForRespawn;
    public bool CanRespawn;

    [HideInInspector]
    public GameObject Player;
    public PlayerMovement pm;

    private Transform LoadingScreenTransform;
    
    private EndGameDialog endGameDialog;

    public GameObject FishMissEffect;

    [HideInInspector]
    public TutorialHand tutorialHand;

    /// <summary>
    /// Mirrored into the "GoldenFishes" PlayerPrefs key on every change by AddGoldenFish and
    /// RemoveGoldenFish.
    /// </summary>
    public int GoldenFishes;
    /// <summary>
    /// Minimum number of seconds after LastFishEarned before CanEarnFish can return true; it is set
    /// to 20 in Awake.
    /// </summary>
    private float FishEarnDelayInSeconds;

    [HideInInspector]
    public DateTime LastFishEarned;

    public delegate void GoldenFishesUpdatedAction();
    public delegate void ScoreUpdatedAction();
    public static event ScoreUpdatedAction OnScoreUpdated;
    public static event ScoreUpdatedAction OnGoldenFishesUpdated;

    override public void Awake() {
        // Auto initialize the GameManager instance
        base.Awake();
        FishEarnDelayInSeconds = 20;
        // LastFishEarned is stamped only when ads are supported; without ad support CanEarnFish
        // returns false anyway. With ads, the first fish can be earned 20 seconds after startup at
        // the earliest.
        if (Advertisement.isSupported) {
            Advertisement.allowPrecache = true;
            Advertisement.Initialize(UnityAdsAndroidAppID, false);
            LastFishEarned = DateTime.Now;
        } else {
            Debug.LogError("Ads are not supported on this platform");
        }
        PauseState = PauseType.None;
        playerStatus = this.GetComponent<PlayerStatus>();
        // The event is static, so it keeps a reference to this instance; OnDestroy removes the
        // handler again.
        Fish.OnMissedFish += ResetScoreMultiplier;
        // A missing key is written with its default so later reads find it. ShowTutorial is stored
        // as an int, and any nonzero value means show.
        if (PlayerPrefs.HasKey("HighScore")) {
            HighScore = PlayerPrefs.GetInt("HighScore");
        } else {
            PlayerPrefs.SetInt("HighScore", 0);
            Debug.Log("No score found!");
        }
        if (PlayerPrefs.HasKey("GoldenFishes")) {
            GoldenFishes = PlayerPrefs.GetInt("GoldenFishes");
        } else {
            PlayerPrefs.SetInt("GoldenFishes", 0);
            Debug.Log("No fishes found!");
        }
        if (PlayerPrefs.HasKey("ShowTutorial")) {
            if (PlayerPrefs.GetInt("ShowTutorial") == 0) {
                ShowTutorial = false;
            } else {
                ShowTutorial = true;
            }
        } else {
            ShowTutorial = true;
            PlayerPrefs.SetInt("ShowTutorial", 1);
        }
    }

    /// <summary>
    /// Returns true only when the player holds no golden fish, at least FishEarnDelayInSeconds have
    /// passed, and an ad is ready. For example, with LastFishEarned 12 seconds ago, 12 &lt; 20
    /// gives false.
    /// </summary>
    public bool CanEarnFish() {
        if (GoldenFishes > 0)
            return false;
        if ((DateTime.Now - LastFishEarned).TotalSeconds < FishEarnDelayInSeconds)
            return false;
        if (Advertisement.isSupported) {
            if (Advertisement.isReady()) {
                return true;
            } else {
                return false;
            }
        } else {
            return false;
        }

    }
    public void ShowEndGameDialog() {
        if (endGameDialog) {
            endGameDialog.Show();
        } else {
            Debug.Log("Could not find end game dialog");
        }
    }

    /// <summary>
    /// Does nothing unless the player is dead or waiting. It clears WaitingForRespawn and then asks
    /// LevelManager for the respawn point nearest the player's position. Vector3.zero is taken as
    /// no point found, and then no respawn coroutine is started. pm must already be set, which
    /// OnLevelWasLoaded does in Endless.
    /// </summary>
    public void RespawnPlayer() {
        if (PlayerDead == false && WaitingForRespawn == false) {
            return;
        }
        WaitingForRespawn = false;
        Vector3 respawnpoint = Manager<LevelManager>.Instance.GetClosestRespawnpoint(pm.MyTransform.position);
        if (respawnpoint != Vector3.zero) {

            StartCoroutine(pm.RespawnAt(respawnpoint));
        }
    }

    public void KillPlayer() {
        // Only a score strictly above 150 turns the tutorial off for good, through PlayerPrefs; a
        // score of exactly 150 keeps it.
        if (Score > 150) { // Hide the tutorial
            PlayerPrefs.SetInt("ShowTutorial", 0);
            ShowTutorial = false;
        }
        PlayerDead = true;
        // PlayerDead is already true here, and SetPauseState still accepts None. This re-enables
        // animators and resumes particles that a pause had frozen.
        if (PauseState != PauseType.None)
            SetPauseState(PauseType.None);
        // Turning the collider off stops the dead player from colliding with anything else.
        Player.GetComponent<Collider2D>().enabled = false;
        // CanRespawn is set only if a golden fish could be spent. InputManager reads it to choose
        // between a respawn and the end dialog.
        if (RemoveGoldenFish() == true) {
            // Player will respawn
            CanRespawn = true;
        }
        playerStatus.ClearAllStatusEffects(Player);
        if (Manager<AudioManager>.Instance.MusicEnabled == true)
            Camera.main.GetComponent<AudioSource>().Stop();

    }

    public void AddGoldenFish() {
        GoldenFishes += 1;
        PlayerPrefs.SetInt("GoldenFishes", GoldenFishes);
        if (OnGoldenFishesUpdated != null) {
            OnGoldenFishesUpdated();
        }
    }

    // Returns false if out of golden fishes
    public bool RemoveGoldenFish() {
        // With no fish left it returns false and changes neither the count nor PlayerPrefs.
        if (GoldenFishes >= 1) {
            GoldenFishes -= 1;
            PlayerPrefs.SetInt("GoldenFishes", GoldenFishes);
            if (OnGoldenFishesUpdated != null) {
                OnGoldenFishesUpdated();
            }
            return true;
        } else {
            return false;
        }

    }

    /// <summary>
    /// Once the player is dead, only PauseType.None is accepted. FindObjectsOfTypeAll also returns
    /// inactive objects, so hidden animators and effects are frozen or resumed too. Each animator
    /// is enabled only when unpausing. The object named HandIcon is skipped so the tutorial hand
    /// keeps animating during a tutorial pause.
    /// </summary>
    public void SetPauseState(PauseType pType) {
        if (PlayerDead == true && pType != PauseType.None)
            return;
        // Hack to be able to pause particle systems 
        Animator[] animators = Resources.FindObjectsOfTypeAll<Animator>();
        for (int i = 0; i < animators.Length; ++i) {
            if (animators[i].gameObject.name != "HandIcon") { // skip the tutorialHand
                animators[i].enabled = pType == PauseType.None;
            }
        }

        ParticleSystem[] particleSystems = Resources.FindObjectsOfTypeAll<ParticleSystem>();
        for (int i = 0; i < particleSystems.Length; ++i) {
            if (pType == PauseType.None) {
                // Only what the pause froze plays again; stopped effects stay stopped.
                if (particleSystems[i].isPaused)
                    particleSystems[i].Play();
            } else {
                particleSystems[i].Pause();
            }

        }
        // The new state is stored only after animators and particles have been switched.
        PauseState = pType;
    }

    /// <summary>
    /// The load happens only when a loading screen transform is known, because the coroutine shows
    /// that screen before loading.
    /// </summary>
    public void LoadLevel(int index) {
        if (Manager<GameManager>.Instance != null) {
            if (Manager<GameManager>.Instance.LoadingScreenTransform) {
                StartCoroutine(ShowLoadingScreen(index));
            }
        }
    }
    public void LoadLevel(string levelName) {
        if (Manager<GameManager>.Instance != null) {
            if (Manager<GameManager>.Instance.LoadingScreenTransform) {
                StartCoroutine(ShowLoadingScreen(levelName));
            } else {
                Debug.Log("Couldn't find loading screen.");
            }
        } else {
            Debug.Log("Couldn't find GameManager instance.");
        }

    }
    /// <summary>
    /// The loading screen is activated and the coroutine waits for the end of the frame, so that
    /// frame is drawn with the screen visible. The load is called after that, and the screen is
    /// then deactivated.
    /// </summary>
    public IEnumerator ShowLoadingScreen(int index) {
        Manager<GameManager>.Instance.LoadingScreenTransform.gameObject.SetActive(true);
        yield return new WaitForEndOfFrame();
        Application.LoadLevel(index);
        Manager<GameManager>.Instance.LoadingScreenTransform.gameObject.SetActive(false);

    }
    public IEnumerator ShowLoadingScreen(string name) {
        Manager<GameManager>.Instance.LoadingScreenTransform.gameObject.SetActive(true);
        yield return new WaitForEndOfFrame();
        Application.LoadLevel(name);
        Manager<GameManager>.Instance.LoadingScreenTransform.gameObject.SetActive(false);
    }
    /// <summary>
    /// Player is assigned again by OnLevelWasLoaded when the Endless scene loads.
    /// </summary>
    public override void Start() {
        base.Start();
        Player = null;
    }

    /// <summary>
    /// Sets the multiplier back to 1 and the streak to 0, then notifies score listeners. It is
    /// called when a fish is missed.
    /// </summary>
    public void ResetScoreMultiplier() {
        Manager<GameManager>.Instance.ScoreMultiplier = 1;
        Manager<GameManager>.Instance.FishPickupStreak = 0;
        if (OnScoreUpdated != null) {
            OnScoreUpdated();
        }
    }

    /// <summary>
    /// For Endless, every per-run field is reset. Animators are re-enabled because SetPauseState
    /// may have disabled them during an earlier pause. pm and the InputManager movement are both
    /// taken from the object tagged Player.
    /// </summary>
    public void OnLevelWasLoaded(int level) {
        if (Application.loadedLevelName == "Endless") {
            // Find the EndGameDialog
            GameObject endGameDialogObject = GameObject.FindGameObjectWithTag("EndGameDialogObject");
            if (endGameDialogObject) {
                endGameDialog = endGameDialogObject.GetComponent<EndGameDialog>();
            } else {
                Debug.Log("Couldn't find EndGameDialog!");
            }

            // Initialize
            CanRespawn = false;
            Score = 0;
            ScoreMultiplier = 1;
            FishPickupStreak = 0;
            PlayerDead = false;
            PauseState = PauseType.None;

            Player = GameObject.FindGameObjectWithTag("Player");
            if (Player != null) {

                // Locate the player movement & assign it to the input manager movement
                pm = Player.GetComponent<PlayerMovement>();
                Manager<InputManager>.Instance.AssignMovement(Player.GetComponent<PlayerMovement>());
                Manager<InputManager>.Instance.MovementEnabled = true;


                // Locate all the animators in the level (necessary due to a workaround implemented earlier to bypass Unity's 'pausing' bug)
                Animator[] animators = Resources.FindObjectsOfTypeAll<Animator>();
                for (int i = 0; i < animators.Length; ++i) {
                    if (animators[i].gameObject.name != "HandIcon") { // skip the tutorialHand
                        animators[i].enabled = true;
                    }
                }
            } else {
                Debug.Log("Couldn't find player GameObject");
            }
        } else if (Application.loadedLevelName == "MainMenu") {
            // Play the music
            if (Manager<AudioManager>.Instance.MusicEnabled == true) {
                Camera.main.GetComponent<AudioSource>().Play();
            }

            WaitingForRespawn = false;
            PlayerDead = false;
            PauseState = PauseType.None;


            // Find the LoadingScreenTransform
            Canvas c = FindObjectOfType<Canvas>();

            // Without a Canvas the method returns before any loading screen is looked up.
            if (!c) {
                Debug.Log("Coudldn't find Canvas");
                return;
            }
            // The object from IxveLio.Find is stored and hidden first. The Canvas search below
            // replaces it with a RectTransform named LoadingScreen if one is found.
            // GetComponentsInChildren skips inactive children by default, so only an active one
            // can match.
            GameObject loadingscreen = IxveLio.Find("LoadingScreen", typeof(GameObject)) as GameObject;
            this.LoadingScreenTransform = loadingscreen.transform;
            loadingscreen.SetActive(false);

            RectTransform[] rectTransforms = c.GetComponentsInChildren<RectTransform>();

            foreach (var r in rectTransforms) {
                if (r.name == "LoadingScreen") {
                    this.LoadingScreenTransform = r;
                    r.gameObject.SetActive(false);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Lets another script supply the loading screen directly instead of relying on the MainMenu
    /// search.
    /// </summary>
    public void RegisterLoadingScreenTransform(GameObject loadingscreen) {
        this.LoadingScreenTransform = loadingscreen.transform;
    }

    void OnDestroy() {
        Fish.OnMissedFish -= ResetScoreMultiplier;
    }

    // Wrapper function to increment the score multiplier combo
    public void AddScore(int score) {
        Manager<GameManager>.Instance.Score += score * Manager<GameManager>.Instance.ScoreMultiplier;
        ++Manager<GameManager>.Instance.FishPickupStreak;
        if (Manager<GameManager>.Instance.FishPickupStreak > Manager<GameManager>.Instance.ScoreMultiplier * 2 * 2) {
            Manager<GameManager>.Instance.ScoreMultiplier *= 2;
        }

        if (OnScoreUpdated != null) {
            OnScoreUpdated();
        }
    }
}
