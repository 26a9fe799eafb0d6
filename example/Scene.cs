// The host's part of the Unity player: what a loaded event scene holds, built in code (the engine
// scenes are not in this project). References and layout values are set before Awake runs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds one event's object tree in code and steps it a frame at a time. Build switches off the
/// previous scene's root and resets the static engine and game state. It fills a new inactive root
/// through Populate and lets an optional callback adjust it. Only then does it activate the root,
/// so every component wakes with its references in place. Populate lays out the master controllers,
/// the HUD, the mode's track objects, the athletes and the fixture screens, in an order where each
/// step can use what earlier ones set. Frame turns a string of letters into the keys held for one
/// fixed step, and Describe reads the live texts, gauges and athletes back into a printable
/// snapshot.
/// </summary>
public class Scene
{
    /// <summary>
    /// Length of each step passed to Application.RunFrame; at 0.02 s a game second is 50 frames,
    /// the count Program uses to print once a second.
    /// </summary>
    public const float FrameSeconds = 0.02f;

    /// <summary>
    /// Root of the most recently built scene, kept so the next Build can deactivate it and keep its
    /// objects out of searches such as FindObjectsOfType in the new scene.
    /// </summary>
    static GameObject current;

    public GameObject root;
    public GameMaster gameMaster;
    /// <summary>
    /// Always athletes[0], the lane 0 athlete, which BuildAthlete makes the only one not AI
    /// controlled.
    /// </summary>
    public ZombieState human;
    /// <summary>
    /// In lane order: four athletes in a race, one in a jump.
    /// </summary>
    public List<ZombieState> athletes = new List<ZombieState>();
    public ControlPanel panel;
    public ChangeZombiePlayerSkin avatar;

    /// <summary>
    /// Builds the scene of an event, as the menu's choice of mode loads it, and activates it.
    /// </summary>
    public static Scene Build(GameMaster.GameMode mode, Action<Scene> beforeAwake = null)
    {
        // A UnityEngine.Object tests false when null or destroyed, so the first Build skips this.
        if (current)
            current.SetActive(false);
        // Clears any level request left by the last scene, since Program stops as soon as a
        // request appears.
        Application.loadedLevel = null;
        Time.timeScale = 1f;
        // A fixed seed makes every run of the same input draw the same random values.
        UnityEngine.Random.seed = 1;
        // Static and read by GameMaster.Awake, so it must be set before the root is activated.
        GameMaster.CurrentGameMode = mode;

        Scene scene = new Scene();
        scene.root = current = new GameObject("Scene");
        // Children made under an inactive root stay inactive, so no Awake or Start runs while
        // Populate wires the references.
        scene.root.SetActive(false);
        scene.Populate(mode);
        // The callback sees the finished scene before any component has woken, so field changes
        // are in place when Awake reads them.
        beforeAwake?.Invoke(scene);
        // Activating the root wakes every component; this is where GameMaster.Awake picks the
        // event controller and collects the athletes.
        scene.root.SetActive(true);
        return scene;
    }

    static GameObject Make(string name, GameObject parent, float x = 0f, float y = 0f)
    {
        GameObject made = new GameObject(name);
        made.transform.SetParent(parent.transform);
        // The position is set after parenting and in world space, so a child sits at x, y whatever
        // its parent's position; z is always 0.
        made.transform.position = new Vector3(x, y);
        return made;
    }

    static T Make<T>(string name, GameObject parent, float x = 0f, float y = 0f) where T : Component
    {
        return Make(name, parent, x, y).AddComponent<T>();
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Make<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Image Picture(string name, GameObject parent)
    {
        Image picture = Make<Image>(name, parent);
        // Each picture gets a fresh sprite carrying its own name, which is what Describe prints as
        // a row's flag.
        picture.sprite = new Sprite { name = name };
        return picture;
    }

    void Populate(GameMaster.GameMode mode)
    {
        // True for the three races, whose enum values 1 to 3 come before longJump.
        bool race = mode <= GameMaster.GameMode.sprint400;
        // Finish x: 100 or 110 for those two modes and 400 for every other mode, the jumps
        // included.
        float finish = mode == GameMaster.GameMode.sprint100 ? 100f : mode == GameMaster.GameMode.hurdling110 ? 110f : 400f;

        // Every controller shares this object, because GameMaster.GetRaceMaster and BuildHud look
        // for RaceMaster and GameFlowManager on the game master's own object.
        GameObject master = Make("GameMaster", root);
        master.AddComponent<GameFlowManager>();
        gameMaster = master.AddComponent<GameMaster>();
        RaceMaster raceMaster = master.AddComponent<RaceMaster>();
        master.AddComponent<RaceRounds>();
        gameMaster.javelinMaster = master.AddComponent<JavelinMaster>();
        gameMaster.hammerMaster = master.AddComponent<HammerMaster>();
        panel = master.AddComponent<ControlPanel>();
        raceMaster.StartingLinePos = Make("StartingLine", root).transform;
        raceMaster.FinishLinePos = Make("FinishLine", root, finish).transform;
        // RecordResult takes the race length for the average speed as endingLineX less
        // startingLineX, so this must match the finish line's x.
        raceMaster.endingLineX = finish;
        Make<CameraFollow>("Camera", root);

        // BuildHud uses gameMaster, so it must run after the GameMaster component is added.
        UIManager hud = BuildHud();
        LongJumpMaster longJump = gameMaster.longJumpMaster = master.AddComponent<LongJumpMaster>();
        PoleVaultMaster poleVault = gameMaster.poleVaultMaster = master.AddComponent<PoleVaultMaster>();
        // One HUD is shared by the race, long jump and pole vault controllers.
        raceMaster.uiManager = longJump.uiManager = poleVault.uiManager = hud;
        // GameMaster.Start finds this component and calls UpdateValues on it.
        master.AddComponent<MasterConfiguration>();
        if (mode == GameMaster.GameMode.longJump)
        {
            longJump.jumpLaneLength = 40f;
            longJump.dust = Make<ParticleSystem>("Dust", root);
            // The fall marker sits at x 41, one unit past the 40 unit lane set above.
            longJump.ZombieFall = Make("ZombieFall", root, 41f).transform;
        }
        else if (mode == GameMaster.GameMode.poleVault)
        {
            // The stand's x comes from the pole vault controller's own default laneLength, as
            // nothing has set it yet and its Awake has not run.
            GameObject stand = Make("BarStand", root, poleVault.laneLength);
            poleVault.vaultBar = Make<VaultBar>("Bar", stand).transform;
            poleVault.heightAdjusters = Make("HeightAdjusters", stand).transform;
            Make<PoleBehaviour>("Pole", root);
        }

        if (mode == GameMaster.GameMode.hurdling110)
        {
            // Four lanes of ten hurdles at y = 2 × lane, matching the athletes; the first is at
            // 13.72 and each next one 9.14 further on, so the tenth stands at 13.72 + 9 × 9.14 =
            // 95.98.
            for (int lane = 0; lane < 4; lane++)
            {
                for (int i = 0; i < 10; i++)
                {
                    Hurdle hurdle = Make<Hurdle>("Hurdle", root, 13.72f + 9.14f * i, 2 * lane);
                    hurdle.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 1f);
                    // Each hurdle keeps its lane number and its own x.
                    hurdle.senda = lane;
                    hurdle.poss = hurdle.transform.position.x;
                }
            }
        }

        // Four athletes in a race and one otherwise, the same counts that GameMaster.SetPlayers
        // takes.
        for (int lane = 0; lane < (race ? 4 : 1); lane++)
            athletes.Add(BuildAthlete(lane, mode));
        human = athletes[0];

        BuildFixture();
    }

    ZombieState BuildAthlete(int lane, GameMaster.GameMode mode)
    {
        // Lane n stands at x 0, y 2n, and its start mark is placed at the same spot.
        GameObject body = Make("Athlete" + lane, root, 0f, 2 * lane);
        ZombieState athlete = body.AddComponent<ZombieState>();
        athlete.mySenda = lane;
        // Only lane 0 is the human; every other lane gets a ZombieAI.
        athlete.AIControlled = lane > 0;
        // Read from the transform just placed, so it equals (0, 2 × lane, 0).
        athlete.startingPosition = body.transform.position;
        athlete.panel = panel;
        athlete.failSound = body.AddComponent<AudioSource>();
        athlete.runningBehaviour = body.AddComponent<ZombieRun>();
        athlete.runningBehaviour.landOffSet = Make("StartMark" + lane, root, 0f, 2 * lane).transform;
        athlete.jumpingBehaviour = body.AddComponent<ZombieJump>();
        if (athlete.AIControlled)
            body.AddComponent<ZombieAI>();
        // Only the pole vault adds a physics body and the vaulting behaviour.
        if (mode == GameMaster.GameMode.poleVault)
        {
            body.AddComponent<Rigidbody2D>();
            athlete.vaultingBehaviour = body.AddComponent<ZombieVault>();
        }

        // Describe prints this animator's currentAnimation for each athlete.
        athlete.zombieAnimator = Make<ZombieSkeletonAnimator>("Skeleton", body);
        FxManagment fx = athlete.fxManager = Make<FxManagment>("Fx", body);
        fx.fallSound = fx.gameObject.AddComponent<AudioSource>();
        fx.protesta = fx.gameObject.AddComponent<AudioSource>();
        return athlete;
    }

    UIManager BuildHud()
    {
        GameObject hudObject = Make("HUD", root);
        UIManager hud = hudObject.AddComponent<UIManager>();
        hud.dataBoardLeft = Board("LeftBoard", hudObject);
        hud.dataBoardRight = Board("RightBoard", hudObject);
        hud.runningControls = Make<RunningControls>("RunButtons", hudObject);
        hud.actionControls = Make<HUDControl>("ActionButton", hudObject);
        hud.powerBar = Make<GaugeBar>("PowerBar", hudObject);
        hud.staminaBar = Make<GaugeBar>("StaminaBar", hudObject);
        // Every HUD group and both boards start hidden, so nothing shows until the event
        // controller brings up its UI.
        hud.DeactivateAllHUDGroups();
        hud.dataBoardLeft.Deactivate();
        hud.dataBoardRight.Deactivate();

        // The flow manager sits on the game master's object, added in Populate before this call.
        GameFlowManager flow = gameMaster.GetComponent<GameFlowManager>();
        flow.statusBox = Make("StatusBox", hudObject);
        flow.statusText = Label("Status", flow.statusBox);
        // Hidden until GameMaster.StartCountdown shows it for the ready-set-go.
        flow.statusBox.SetActive(false);

        FingerTapping tapping = Make<FingerTapping>("FingerTapping", hudObject);
        tapping.hint = Label("Hint", tapping.gameObject, "Tap A and D in turn!").gameObject;
        tapping.hint.SetActive(false);

        GameObject laps = Make("LapTimes", hudObject);
        gameMaster.lapTimes = laps.AddComponent<TimeController>();
        // Five lap labels, as many as the lap panel slots that GameMaster.RecordResult fills.
        for (int i = 1; i <= 5; i++)
            Label("Lap" + i, laps);
        return hud;
    }

    static DataBoard Board(string name, GameObject parent)
    {
        DataBoard board = Make<DataBoard>(name, parent);
        board.title = Label("Title", board.gameObject);
        board.value = Label("Value", board.gameObject);
        return board;
    }

    void BuildFixture()
    {
        GameObject fixtureObject = Make("Fixture", root);
        SingleFixture fixture = gameMaster.fixture = fixtureObject.AddComponent<SingleFixture>();
        fixture.preGame = Make("PreGame", fixtureObject);
        fixture.midGame = Make("MidGame", fixtureObject);
        fixture.endGame = Make("EndGame", fixtureObject);
        fixture.faultGame = Make("FaultGame", fixtureObject);
        // The OK label sits on the fixture itself, while the retry and continue labels sit under
        // the end-game group and show only with it.
        fixture.okButton = Label("OK", fixtureObject, "OK").gameObject;
        fixture.tryagainButton = Label("TryAgain", fixture.endGame, "Try again").gameObject;
        fixture.continueButton = Label("Continue", fixture.endGame, "Continue").gameObject;

        // The record lines are built twice, once for the pre-game group and once for the mid-game
        // group.
        fixture.worldRecord = Record("WorldRecord", fixture.preGame, false);
        fixture.yourRecord = Record("YourRecord", fixture.preGame, true);
        fixture.worldRecordMid = Record("WorldRecord", fixture.midGame, false);
        fixture.yourRecordMid = Record("YourRecord", fixture.midGame, true);
        // Placed on the fixture itself; FixtureRecords.UpdatePause shows or hides it.
        fixture.competitorsPause = Record("Paused", fixtureObject, false);
        fixture.competitorsPause.text.text = "Paused";

        fullfixture background = Make<fullfixture>("Background", fixture.preGame);
        // All four stage labels share one name, so only their texts tell them apart in Describe.
        background.roundBase = Label("Stage", background.gameObject, "First round").gameObject;
        background.lastChance = Label("Stage", background.gameObject, "Last chance").gameObject;
        background.semiFinal = Label("Stage", background.gameObject, "Semi-final").gameObject;
        background.grandFinalSemi = Label("Stage", background.gameObject, "Final").gameObject;

        CharacterProfileActivator faces = Make<CharacterProfileActivator>("PlayerFace", fixture.preGame);
        // One face label for each ZombieNames name, in declaration order.
        faces.faces = Enum.GetNames(typeof(ZombieState.ZombieNames))
            .Select(zombie => Label("Face", faces.gameObject, zombie + "'s face").gameObject).ToArray();
        DisciplineIconSelector icons = Make<DisciplineIconSelector>("EventIcon", fixture.preGame);
        // One icon label for each GameMode name in declaration order, so index 0 is sprint100
        // although its enum value is 1.
        icons.disciplines = Enum.GetNames(typeof(GameMaster.GameMode))
            .Select(icon => Label("Icon", icons.gameObject, icon + " icon").gameObject).ToArray();
        GameObject avatarObject = Make("Avatar", fixture.preGame);
        avatarObject.AddComponent<ZombieSkeletonAnimator>();
        avatar = avatarObject.AddComponent<ChangeZombiePlayerSkin>();

        UIdialog dialog = fixture.dialog = Make<UIdialog>("Coach", fixtureObject);
        dialog.face = Picture("Face", dialog.gameObject);
        dialog.dialog = Label("Line", dialog.gameObject);
        // The coach's line also carries a LocalizedText component.
        dialog.dialog.gameObject.AddComponent<LocalizedText>();
        GameObject moods = Make("Moods", dialog.gameObject);
        dialog.happy = Picture("happy", moods);
        dialog.normal = Picture("normal", moods);
        dialog.mad = Picture("mad", moods);
        dialog.sad = Picture("sad", moods);
        dialog.notification = Label("Training", dialog.gameObject, "Train with Amanda (T)").gameObject;
        dialog.loadingPanel = Label("Loading", dialog.gameObject, "Loading...").gameObject;
        dialog.loadingPanel.SetActive(false);

        UIsingleController rows = fixture.zController = Make<UIsingleController>("Competitors", fixtureObject);
        GameObject art = Make("Art", rows.gameObject);
        // The art holder is inactive, so the face and flag pictures handed to the controller stay
        // hidden.
        art.SetActive(false);
        rows.faces = Enum.GetNames(typeof(ZombieState.ZombieNames)).Select(zombie => Picture(zombie, art)).ToArray();
        rows.medalFlags = new[] { Picture("gold", art), Picture("silver", art), Picture("bronze", art) };
        rows.noFlag = Picture("-", art);
        // Four rows, one for each athlete in a race.
        rows.rows = new UIzombie[4];
        for (int i = 0; i < rows.rows.Length; i++)
        {
            UIzombie row = rows.rows[i] = Make<UIzombie>("Row", rows.gameObject);
            row.zombieFace = Picture("Face", row.gameObject);
            row.flag = Picture("Flag", row.gameObject);
            // Describe marks a row with > while this object is active.
            row.hightlight = Make("You", row.gameObject);
            row.name = Label("Name", row.gameObject);
            row.clock = Label("Clock", row.gameObject);
        }
    }

    static FixtureRecords Record(string name, GameObject parent, bool own)
    {
        FixtureRecords record = Make<FixtureRecords>(name, parent);
        record.ownRecord = own;
        // The Text sits on the record's own object.
        record.text = record.gameObject.AddComponent<Text>();
        return record;
    }

    /// <summary>
    /// Runs one frame with the keys held in it: a and d the run buttons, s the action button, o the
    /// shown OK or continue button, t the coach's training button, p pause.
    /// </summary>
    public void Frame(string keys = "")
    {
        List<KeyCode> held = new List<KeyCode>();
        // Keys are lowercased, only letters are kept, and each is parsed by its upper-case name as
        // a KeyCode, so "aD" holds A and D; digits and other signs are dropped, and a repeated
        // letter is listed twice.
        foreach (char key in keys.ToLowerInvariant())
        {
            KeyCode code;
            if (char.IsLetter(key) && Enum.TryParse(key.ToString().ToUpperInvariant(), out code))
                held.Add(code);
        }
        // One fixed step of FrameSeconds game time with those keys held.
        Application.RunFrame(FrameSeconds, held.ToArray());
    }

    /// <summary>
    /// What a player sees: the game's state, the shown texts, the competitors' rows, the gauges and
    /// each athlete with the animation it plays.
    /// </summary>
    public string Describe()
    {
        // Header line: the game time to two decimals and the game state.
        List<string> lines = new List<string> { string.Format("== {0:N2}s {1}", Time.time, GameMaster.CurrentGameState) };
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            // A competitors' row prints as one line when its name text is reached, and its other
            // texts are skipped; any other text prints as parent/name: text, but only when it is
            // not empty.
            UIzombie row = text.transform.parent.GetComponent<UIzombie>();
            if (row && text == row.name)
                lines.Add(string.Format("  {0} {1,-7} {2,8} {3}", row.hightlight.activeSelf ? ">" : " ", row.name.text,
                    row.clock.text, row.flag.sprite.name));
            else if (!row && text.text != "")
                lines.Add(string.Format("  {0}/{1}: {2}", text.transform.parent.name, text.name, text.text));
        }
        // Gauges print as whole percentages, so a gaugeValue of 0.5 prints as fifty per cent.
        foreach (GaugeBar gauge in UnityEngine.Object.FindObjectsOfType<GaugeBar>())
            lines.Add(string.Format("  {0}: {1:P0}", gauge.name, gauge.gaugeValue));
        // Each athlete's x and y to one decimal, its run speed to two decimals and its current
        // animation, with the human marked (you).
        foreach (ZombieState athlete in athletes)
            lines.Add(string.Format("  {0}{1} x={2:N1} y={3:N1} {4:N2} m/s {5}", athlete.AIControlled ? "" : "(you) ",
                athlete.currentName, athlete.position.x, athlete.position.y, athlete.runningBehaviour.currentRunSpeed,
                athlete.zombieAnimator.currentAnimation));
        // A pending level request ends the snapshot; Program prints it and then stops.
        if (Application.loadedLevel != null)
            lines.Add("  Level asked for: " + Application.loadedLevel);
        return string.Join(Environment.NewLine, lines);
    }
}
