/*
 * Keeps the match's shared state in statics and drives it from Update. Awake resets those statics,
 * picks the event controller for the mode and collects the athletes. Each Update applies the time
 * scale, toggles pause on P, and then steps the state machine. Loading resets fully and shows the
 * pre-game screen, and PreGame waits for O. Starting reads keys through the ready-set-go, while
 * Playing reads keys, watches for idleness and runs the controller's loop until eventOngoing
 * drops. MidGame moves to the next round on O, and EndGame leads to training. EndOfRound records
 * the result and chooses the next screen from the controller's status.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Runs the match: picks the event controller of the chosen mode, reads the player's keys and drives
/// the rounds from the pre-game screen, through the ready-set-go and the event, to the screens
/// between rounds and at the end.
/// </summary>
public class GameMaster : MonoBehaviour
{
    public enum GameMode
    {
        /// <summary>
        /// Values start at 1, and FixtureRecords.worldRecords is indexed by value, so its entry 0
        /// belongs to no mode.
        /// </summary>
        sprint100 = 1,
        hurdling110,
        sprint400,
        longJump,
        poleVault,
        javelinThrow,
        hammerThrow
    }

    public enum GameState
    {
        Loading,
        PreGame,
        Starting,
        Playing,
        Paused,
        MidGame,
        EndGame
    }

    public static GameMaster instance;
    /// <summary>
    /// Static, so it outlives each rebuilt scene; Scene.Build sets it before Awake copies it into
    /// currentGameMode.
    /// </summary>
    public static GameMode CurrentGameMode = GameMode.sprint100;
    public static GameState CurrentGameState;
    public static bool isPaused;
    public static bool isStartFault;
    public static bool GetMiddleInput;
    public static float targetTimeScale = 1f;
    public static CameraFollow CameraFollow;

    /// <summary>
    /// Slots of ZombieState.roundTimes: the races and the five long jump attempts, and the heights of
    /// a pole vault.
    /// </summary>
    public const int RaceRoundsPerMatch = 10;

    /// <summary>
    /// Turned off in Awake and at the end of every round, and turned on only through SetAllowPause;
    /// P does nothing while it is off.
    /// </summary>
    static bool allowPause;

    public GameMode currentGameMode;
    public EventMaster currentEventMaster;
    public LongJumpMaster longJumpMaster;
    public PoleVaultMaster poleVaultMaster;
    public JavelinMaster javelinMaster;
    public HammerMaster hammerMaster;
    public SingleFixture fixture;
    public TimeController lapTimes;

    public float readySetGoSeconds = 3f;
    public float idleSeconds = 5f;

    public int playerCount;
    public bool playerEndedRound;

    ZombieState[] zombies;
    ZombieState[] players;
    float countdownStart;
    bool checkingIdle;
    float idleTime;
    /// <summary>
    /// Set when a held action must be let go before S counts again.
    /// </summary>
    bool actionReleaseNeeded;

    public static bool isPlaying
    {
        get { return CurrentGameState == GameState.Playing; }
    }

    public static bool RunningEvent
    {
        get
        {
            return CurrentGameMode == GameMode.sprint100 || CurrentGameMode == GameMode.hurdling110 ||
                   CurrentGameMode == GameMode.sprint400;
        }
    }

    public static bool ThrowEvent
    {
        get { return CurrentGameMode == GameMode.javelinThrow || CurrentGameMode == GameMode.hammerThrow; }
    }

    /// <summary>
    /// Every mode outside the races counts as a distance game, so DisciplineTimes keeps the highest
    /// mark for it.
    /// </summary>
    public static bool IsDistanceGame()
    {
        return !RunningEvent;
    }

    public static bool CheckModeStatus(GameMode mode, GameState state)
    {
        return CurrentGameMode == mode && CurrentGameState == state;
    }

    public static RaceMaster GetRaceMaster
    {
        // Needs RaceMaster on the game master's own object, even when the event is not a race.
        get { return instance.GetComponent<RaceMaster>(); }
    }

    public static int CurrentRaceRoundNumber
    {
        get { return instance.currentEventMaster.currentRound; }
    }

    public static int CurrentLongJumpRoundNumber
    {
        // Reads the same round counter as CurrentRaceRoundNumber.
        get { return instance.currentEventMaster.currentRound; }
    }

    public static void SetAllowPause(bool allow)
    {
        allowPause = allow;
    }

    void Awake()
    {
        instance = this;
        currentGameMode = CurrentGameMode;
        // Statics outlive the previous scene, so each one is reset here.
        CurrentGameState = GameState.Loading;
        isPaused = false;
        isStartFault = false;
        GetMiddleInput = false;
        targetTimeScale = 1f;
        allowPause = false;
        CameraFollow = FindObjectOfType<CameraFollow>();

        // Races use RaceMaster and the long jump uses its own controller; every other mode, the
        // throws included, falls to the pole vault controller.
        if (RunningEvent)
            currentEventMaster = GetComponent<RaceMaster>();
        else if (CurrentGameMode == GameMode.longJump)
            currentEventMaster = longJumpMaster;
        else
            currentEventMaster = poleVaultMaster;

        zombies = FindObjectsOfType<ZombieState>();
        // Four players in a race, one otherwise.
        SetPlayers(RunningEvent ? 4 : 1);
    }

    void Start()
    {
        MasterConfiguration configuration = FindObjectOfType<MasterConfiguration>();
        if (configuration)
            configuration.UpdateValues();
    }

    public ZombieState GetHumanPlayer()
    {
        // First throws if every athlete is AI controlled.
        return zombies.First(zombie => !zombie.AIControlled);
    }

    public ZombieState[] GetPlayers()
    {
        return players;
    }

    public void SetPlayers(int count)
    {
        playerCount = count;
        // Take stops short when there are fewer athletes, so players can hold fewer than count.
        players = zombies.Take(count).ToArray();
    }

    void Update()
    {
        // Applied every frame, so a direct Time.timeScale write elsewhere lasts only until the
        // next Update.
        Time.timeScale = targetTimeScale;

        // While the touch blocker is active, O and T are ignored; P and the play keys are not.
        bool screenKeys = !TouchBlocker.Instance.isActive;
        bool ok = screenKeys && Input.GetKeyDown(KeyCode.O);
        bool training = screenKeys && Input.GetKeyDown(KeyCode.T);

        // P toggles only while pausing is allowed and no resume countdown is running.
        if (Input.GetKeyDown(KeyCode.P) && allowPause && !GameFlowManager.instance.IsResuming)
        {
            if (isPaused)
                GameFlowManager.instance.Resume();
            else
                GameFlowManager.instance.Pause();
        }

        switch (CurrentGameState)
        {
            case GameState.Loading:
                // Loading lasts one frame: a full reset, then the pre-game screen.
                currentEventMaster.Reset(true);
                ShowPreGame();
                break;

            case GameState.PreGame:
                if (ok)
                    StartCountdown();
                break;

            case GameState.Starting:
                ReadPlayInput();
                // A false start inside ReadPlayInput calls Go, so the countdown continues only if
                // the state is still Starting.
                if (CurrentGameState == GameState.Starting)
                {
                    float elapsed = Time.time - countdownStart;
                    // With readySetGoSeconds at 3, the text reads Ready for the first 1.5 s and
                    // Set until 3 s, and then Go starts the event.
                    if (elapsed >= readySetGoSeconds)
                        Go();
                    else
                        GameFlowManager.instance.statusText.text = elapsed < readySetGoSeconds / 2 ? "Ready" : "Set";
                }
                break;

            case GameState.Playing:
                ReadPlayInput();
                // Any tap or held action resets idleTime in ReadPlayInput; after idleSeconds
                // without one, the controller is told no one is playing, and only once, since
                // checkingIdle then turns off.
                if (checkingIdle)
                {
                    idleTime += Time.deltaTime;
                    if (idleTime > idleSeconds)
                    {
                        currentEventMaster.noOneIsPLaying = true;
                        checkingIdle = false;
                    }
                }

                currentEventMaster.EventLoop();
                // The round is closed in the same frame the controller drops eventOngoing.
                if (!currentEventMaster.eventOngoing)
                    EndOfRound();
                break;

            case GameState.MidGame:
                if (ok)
                {
                    // AdvanceRound runs before the partial reset and keeps the round number after
                    // a fault, so that round is played again.
                    currentEventMaster.AdvanceRound();
                    currentEventMaster.Reset(false);
                    ShowPreGame();
                }
                else if (training)
                {
                    fixture.dialog.GoToTraining();
                }
                break;

            case GameState.EndGame:
                if (ok)
                    fixture.dialog.GoToTrainingAlways();
                else if (training)
                    fixture.dialog.GoToTraining();
                break;
        }
    }

    /// <summary>
    /// A/D tap the run buttons and S holds the action button, while those controls take input. In a
    /// race's ready-set-go, a tap is a false start.
    /// </summary>
    void ReadPlayInput()
    {
        UIManager uiManager = currentEventMaster.uiManager;
        ZombieState human = GetHumanPlayer();
        // GetKeyDown gives one tap per press, however long the key is held.
        bool left = uiManager.runningControls.TakesInput && Input.GetKeyDown(KeyCode.A);
        bool right = uiManager.runningControls.TakesInput && Input.GetKeyDown(KeyCode.D);

        // Letting S go clears the lock set by ActionInputReleased, so a held S counts again only
        // after a fresh press.
        if (!Input.GetKey(KeyCode.S))
            actionReleaseNeeded = false;
        GetMiddleInput = uiManager.actionControls.TakesInput && Input.GetKey(KeyCode.S) && !actionReleaseNeeded;

        if (left || right || GetMiddleInput)
            idleTime = 0f;

        if (CurrentGameState == GameState.Starting)
        {
            // In a race, any tap during the countdown is a false start: the human takes a fault
            // and the event starts at once; in other modes these taps are ignored.
            if ((left || right) && RunningEvent)
            {
                human.Fault();
                isStartFault = true;
                Go();
            }
            return;
        }

        if (left)
            human.runningBehaviour.Tap(ZombieState.ExpectedInput.Left);
        if (right)
            human.runningBehaviour.Tap(ZombieState.ExpectedInput.Right);
        // The hurdle jump fires only on the frame S goes down, and only if the held action also
        // counts.
        if (GetMiddleInput && Input.GetKeyDown(KeyCode.S) && CurrentGameMode == GameMode.hurdling110)
            human.jumpingBehaviour.Jump();
    }

    void ShowPreGame()
    {
        CurrentGameState = GameState.PreGame;
        fixture.gameObject.SetActive(true);
        fixture.setPreGame(GetHumanPlayer());
    }

    void StartCountdown()
    {
        fixture.gameObject.SetActive(false);
        isStartFault = false;
        currentEventMaster.ShowStartingUI();
        GameFlowManager.instance.statusBox.SetActive(true);
        // Races arm the race master and enable the run buttons for the countdown.
        if (RunningEvent)
        {
            GetRaceMaster.isRacePrepared = true;
            GetRaceMaster.ActivateRunningButtons();
        }

        countdownStart = Time.time;
        CurrentGameState = GameState.Starting;
    }

    void Go()
    {
        GameFlowManager.instance.statusText.text = "Go!";
        CurrentGameState = GameState.Playing;
        // Set before EventStart, so the controller starts with the event already marked as
        // ongoing.
        currentEventMaster.eventOngoing = true;
        checkingIdle = true;
        idleTime = 0f;
        currentEventMaster.EventStart();
    }

    /// <summary>
    /// Ends the round: the long jump records the attempt, the event controller settles the round, the
    /// player's result goes to the lap panel and the saved record, and the screen follows the status.
    /// </summary>
    void EndOfRound()
    {
        ZombieState human = GetHumanPlayer();
        checkingIdle = false;
        allowPause = false;
        targetTimeScale = 1f;

        // Only the long jump has the athlete record its attempt, and it does so before the
        // controller's EventEnd.
        if (CurrentGameMode == GameMode.longJump)
            human.EndRound();
        currentEventMaster.EventEnd();
        currentEventMaster.HideAllHUD();
        GameFlowManager.instance.statusBox.SetActive(false);
        RecordResult(human);

        fixture.gameObject.SetActive(true);
        // Ended and Fault lead to the end screen; any other status leads to the mid-game screen.
        switch (currentEventMaster.currentStatus)
        {
            case EventMaster.EventStatus.Ended:
                fixture.setEndgame(human);
                lapTimes.ColorTime(UIsingleController.Result(human), human.getEndPosition());
                CurrentGameState = GameState.EndGame;
                break;

            case EventMaster.EventStatus.Fault:
                fixture.SetFault();
                CurrentGameState = GameState.EndGame;
                break;

            default:
                fixture.setMidGame(human);
                CurrentGameState = GameState.MidGame;
                break;
        }
    }

    void RecordResult(ZombieState human)
    {
        // Clamped into roundTimes, so with ten slots a round number of 12 reads slot 9 and a
        // negative one reads slot 0.
        int slot = Mathf.Clamp(currentEventMaster.currentRound, 0, human.roundTimes.Length - 1);
        // A round on fault records 0, which the lap panel still receives but the saved record does
        // not.
        float result = human.onFault ? 0f : human.roundTimes[slot];

        // The lap panel has five slots.
        if (lapTimes.GetCantRounds() < 5)
            lapTimes.SetTime(result);

        if (result > 0)
        {
            RaceMaster race = GetRaceMaster;
            // Only races get a speed, the length over the time, so a length of 100 run in 10 s
            // gives 10; other modes pass 0, which DisciplineTimes does not keep.
            float speed = RunningEvent ? (race.endingLineX - race.startingLineX) / result : 0f;
            SaveData.Instance.GetDisciplineTimes(CurrentGameMode).AddResult(result, speed);
            SaveData.Instance.Save();
        }
    }

    public void stopChecking()
    {
        checkingIdle = false;
    }

    /// <summary>
    /// The held action button counts again only after it is let go.
    /// </summary>
    public void ActionInputReleased()
    {
        // Drops the current action input at once and makes ReadPlayInput wait for S to be
        // released.
        GetMiddleInput = false;
        actionReleaseNeeded = true;
    }

    public void GenericFault()
    {
        ZombieState human = GetHumanPlayer();
        human.Fault();
        // The fail sound is optional and is played only when one is assigned.
        if (human.failSound)
            human.failSound.Play();
    }

    public void OnTrainingButtonPressed(UnityAction action)
    {
        // The save is written before the training action runs.
        SaveData.Instance.Save();
        action();
    }
}
