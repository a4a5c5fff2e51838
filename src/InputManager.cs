/*
 * Turns arrow keys and one-finger swipes into lane changes for the assigned PlayerMovement, and
 * drives the respawn or end-game step after death. It follows GameManager's pause state: nothing
 * moves during a Menu pause. During a Tutorial pause only the direction the tutorial hand asks for
 * is accepted, after which the hand stops and the game unpauses. GameManager assigns the movement
 * and enables it when Endless loads. The back key leaves Endless for MainMenu, or opens the quit
 * dialog in MainMenu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InputManager : Manager<InputManager> {
    public bool MovementEnabled;

    public KeyCode BackKeyCode;

    private PlayerMovement _playerMovement;
    private Vector2 _touchStart;
    private Vector2 _touchEnd;
    private Vector2 _touchVector;
    private Touch _touch;

    [HideInInspector]
    public float ScreenSizeMultiplier;

    private GameManager _gameManager;

    private GameObject _QuitDialog;

    override public void Awake() {
        base.Awake();
        // Movement stays off until GameManager enables it when the Endless scene loads.
        MovementEnabled = false;
    }
    override public void Start() {
        base.Start();
        _gameManager = Manager<GameManager>.Instance;
        // Screen width in pixels divided by dots per inch gives the width in inches. When
        // Screen.dpi reports 0, the float division yields infinity.
        ScreenSizeMultiplier = Screen.width / Screen.dpi;
    }

    private void OnLevelWasLoaded(int level) {
        if (Application.loadedLevelName == "MainMenu") {
            // The quit dialog is looked up only in MainMenu, where BackPressed later shows it.
            _QuitDialog = GameObject.Find("Canvas").transform.FindChild("QuitDialog").gameObject;
            if (!_QuitDialog) {
                Debug.Log("Quit dialog not found!");
            }
        }
    }
    void Update() {
        if (_gameManager == null) {
            Debug.Log("Lost GameManager instance reference");
            return;
        }
        // A Menu pause blocks all movement input, while a Tutorial pause still lets the requested
        // direction through.
        if (_gameManager.PauseState != PauseType.Menu) {
            if (MovementEnabled == true) {
                if (_playerMovement != null) {

                    // Move left
                    if (Input.GetKeyDown(KeyCode.LeftArrow)) {
                        // During the tutorial, the key only moves the player if the target lane
                        // equals LevelManager's LatestObstacleLane. The hand stops and the game
                        // unpauses even when no move happens.
                        if (_gameManager.PauseState == PauseType.None || _gameManager.tutorialHand.CorrectMovement == CorrectTutorialInput.Left) {
                            // Ensure that the next track is empty

                            if (_gameManager.PauseState == PauseType.None || _gameManager.pm.TargetLane == Manager<LevelManager>.Instance.LatestObstacleLane)
                                _playerMovement.MoveLeft();
                            if (_gameManager.PauseState == PauseType.Tutorial) {
                                _gameManager.tutorialHand.StopMotion();
                                _gameManager.SetPauseState(PauseType.None);
                            }
                        }
                    }
                    // Move right
                    if (Input.GetKeyDown(KeyCode.RightArrow) == true) {
                        if (_gameManager.PauseState == PauseType.None || _gameManager.tutorialHand.CorrectMovement == CorrectTutorialInput.Right) {
                            // Ensure that the next track is empty

                            if (_gameManager.PauseState == PauseType.None || _gameManager.pm.TargetLane == Manager<LevelManager>.Instance.LatestObstacleLane)
                                _playerMovement.MoveRight();
                            if (_gameManager.PauseState == PauseType.Tutorial) {
                                _gameManager.tutorialHand.StopMotion();
                                _gameManager.SetPauseState(PauseType.None);
                            }
                        }
                    }
                    // Touch
                    if (Input.touchCount > 0) {
                        // Only the first touch is tracked. Vector2.zero serves as the marker for
                        // an unset start or end, so an end is recorded only after a start.
                        _touch = Input.GetTouch(0);
                        if (Input.GetTouch(0).phase == TouchPhase.Began) {
                            _touchStart = _touch.position;
                            _touchEnd = Vector2.zero;
                        }
                        if (_touchStart != Vector2.zero) {
                            if (Input.GetTouch(0).phase == TouchPhase.Ended) {
                                _touchEnd = _touch.position;
                            }
                        }

                    }
                    // A swipe is judged once both points are set. The vector is start minus end,
                    // so a negative x means the finger moved right: a start at x 100 and an end at
                    // x 300 give -200 and MoveRight. Both points are then cleared, so each swipe
                    // acts once.
                    if (_touchStart.x != 0 && _touchEnd.x != 0) {
                        _touchVector = _touchStart - _touchEnd;
                        if (_touchVector.x < -0.2f) {
                            if (_gameManager.PauseState == PauseType.None || _gameManager.tutorialHand.CorrectMovement == CorrectTutorialInput.Right) {
                                _playerMovement.MoveRight();
                                if (_gameManager.PauseState == PauseType.Tutorial) {
                                    _gameManager.tutorialHand.StopMotion();
                                    _gameManager.SetPauseState(PauseType.None);
                                }
                            }

                        } else if (_touchVector.x > 0.2f) {

                            if (_gameManager.PauseState == PauseType.None || _gameManager.tutorialHand.CorrectMovement == CorrectTutorialInput.Left) {
                                _playerMovement.MoveLeft();
                                if (_gameManager.PauseState == PauseType.Tutorial) {
                                    _gameManager.tutorialHand.StopMotion();
                                    _gameManager.SetPauseState(PauseType.None);
                                }
                            }

                        }
                        _touchStart = Vector2.zero;
                        _touchEnd = Vector2.zero;
                    }
                }
            }
        }
        // While the dead player waits, a spare golden fish triggers one respawn and CanRespawn is
        // cleared. Otherwise the end dialog is shown once and WaitingForRespawn is cleared. A
        // click on the same frame without a respawn loads MainMenu instead.
        if (_gameManager.PlayerDead && _gameManager.WaitingForRespawn) {
            if (Input.GetMouseButtonDown(0) && !_gameManager.CanRespawn) {
                Application.LoadLevel("MainMenu");
            } else if (_gameManager.CanRespawn) {
                _gameManager.RespawnPlayer();
                _gameManager.CanRespawn = false;
            } else if (_gameManager.PlayerDead && _gameManager.WaitingForRespawn && !_gameManager.CanRespawn) {
                _gameManager.ShowEndGameDialog();
                _gameManager.WaitingForRespawn = false;
            }
        }
        // GetKeyDown is true only on the frame the key goes down, so BackPressed runs once a press.
        if (Input.GetKeyDown(BackKeyCode)) {
            BackPressed();
        }
    }

    /// <summary>
    /// Called by GameManager when the Endless scene loads.
    /// </summary>
    public void AssignMovement(PlayerMovement movement) {
        _playerMovement = movement;
    }

    /// <summary>
    /// In Endless the back key loads MainMenu. In MainMenu it shows the DismissArea and the quit
    /// dialog that OnLevelWasLoaded found.
    /// </summary>
    private void BackPressed() {
        if (Application.loadedLevelName == "Endless") {
            Application.LoadLevel("MainMenu");
        }
        if (Application.loadedLevelName == "MainMenu") {
            GameObject.Find("Canvas").transform.FindChild("DismissArea").gameObject.SetActive(true);
            _QuitDialog.SetActive(true);
        }

    }
}
