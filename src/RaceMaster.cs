/*
 * Runs the track races (sprint100, sprint400, hurdling110) for the human and the AI racers.
 * EventStart seeds the AI times from the human's saved speeds, starts the clock and may turn on
 * finger tapping. Each racer then calls ReportEndedRace at the finish, which appends it to
 * stopwatch, so the list holds the finishing order, and returns its time. EventLoop updates the
 * time and speed boards and keeps the event running until every racer has reported. EventEnd
 * breaks a tie involving the human, hands the order to RaceRounds for the next round and ends the
 * match on the last round. Hurdles are grouped by lane and reset on every Reset in hurdle mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

public class RaceMaster : EventMaster
{
    /// <summary>
    /// Set in EventStart when finger tapping starts on a slow first sprint100 round;
    /// ReportEndedRace hides the tapping UI when it is set.
    /// </summary>
    public bool fingerTapping = false;
    public float startingOffsetX; //Distancia en X respectos de la linea de partida a partir la cual podrá aparecer el jugador.
    [HideInInspector]
	public List<ZombieState> stopwatch = new List<ZombieState>(); //Stack de forma automatica,va introduciendo los datos ingresados.. 
    public Transform StartingLinePos;
    public Transform FinishLinePos;
    /// <summary>
    /// Read from StartingLinePos in Initialize; OnValidate keeps endingLineX past it.
    /// </summary>
    public float startingLineX;
    /// <summary>
    /// Subtracted from the elapsed time for both the time board and the reported finish times;
    /// zeroed in EventStart.
    /// </summary>
    public float pauseTime;
    public float endingLineX;
    /// <summary>
    /// Time.time when the race clock started.
    /// </summary>
    private float raceStartTime;
    public bool playerEliminated = false;
    /// <summary>
    /// Round bookkeeping component, fetched on a full reset, that assigns racers to the next round
    /// from the finish order.
    /// </summary>
    public RaceRounds raceRounds;
    /// <summary>
    /// Hurdles per lane, filled by SetHurdlesBySenda and reset every round in hurdle mode.
    /// </summary>
    public Hurdle[] vallasSenda0;
    public Hurdle[] vallasSenda1;
    public Hurdle[] vallasSenda2;
    public Hurdle[] vallasSenda3;
    /// <summary>
    /// Set true in EventEnd and cleared in EventStart.
    /// </summary>
    public bool raceEnded = false;
    /// <summary>
    /// Checked by ShowMidGUI before reactivating the running buttons; cleared on every Reset.
    /// </summary>
    public bool isRacePrepared = false;
    public ZombieState[] playingZombies;

    /// <summary>
    /// The left board shows race time and the right board shows speed.
    /// </summary>
    DataBoard timeBoard;
    DataBoard speedBoard;
    
    // Use this for initialization
    protected override void Initialize()
    {
        timeBoard = uiManager.dataBoardLeft;
        speedBoard = uiManager.dataBoardRight;
        
        this.startingLineX = StartingLinePos.position.x;
        // Hurdles are grouped by lane only in hurdling110 mode.
        if (GameMaster.CurrentGameMode == GameMaster.GameMode.hurdling110)
        {
            SetHurdlesBySenda();
        }

        base.Initialize();
    }

    /// <summary>
    /// Metodo que trae los objetos de valla y lo va colocando segun la senda que indique
    /// </summary>
    public void SetHurdlesBySenda()
    {
        // Each lane array gets length / 4 slots, e.g. 40 hurdles give 10 per lane, so the hurdles
        // are expected to be spread evenly. Hurdles with a lane other than 0 to 3 are left out,
        // and the order follows what FindObjectsOfType returns.
        Hurdle[] arrayValla = FindObjectsOfType<Hurdle>();
        //Asignar las vallas segun la senda....
        this.vallasSenda0 = new Hurdle[(arrayValla.Length / 4)];
        int contadorSenda0 = 0;

        this.vallasSenda1 = new Hurdle[(arrayValla.Length / 4)];
        int contadorSenda1 = 0;

        this.vallasSenda2 = new Hurdle[(arrayValla.Length / 4)];
        int contadorSenda2 = 0;

        this.vallasSenda3 = new Hurdle[(arrayValla.Length / 4)];
        int contadorSenda3 = 0;


        for(int i=0;i<arrayValla.Length;i++)
        {
            if(arrayValla[i].senda == 0)
            {
                this.vallasSenda0[contadorSenda0++] = arrayValla[i];

            }else if(arrayValla[i].senda == 1)
            {
                this.vallasSenda1[contadorSenda1++] = arrayValla[i];

            }else if (arrayValla[i].senda == 2)
            {
                this.vallasSenda2[contadorSenda2++] = arrayValla[i];

            }else if (arrayValla[i].senda == 3)
            {
                this.vallasSenda3[contadorSenda3++] = arrayValla[i];
            }
        }

    }
   
    /// <summary>
    /// Called for each racer at the finish. The first call records the racer in stopwatch, so its
    /// index is its finishing place, and returns its time; a repeat call for the same racer returns
    /// -1.
    /// </summary>
    public float ReportEndedRace(ZombieState me)
    {
        if (stopwatch.Contains(me) == false)
        {
            // Elapsed race time minus pauses and 0.02; e.g. start 10, now 22.5 and paused 1 gives
            // 11.48.
            float currentTime =  Time.time - raceStartTime - pauseTime - 0.02f;
            // For the human, finishing stops the checks, sets playerEndedRound so that EventLoop
            // freezes the boards, and hides the controls of the current mode.
            if(me.AIControlled == false)
            {
                gameMaster.stopChecking();
                gameMaster.playerEndedRound = true;
                //Destivar los Button de Controls
                uiManager.runningControls.Hide();
                if(gameMaster.currentGameMode == GameMaster.GameMode.sprint400)
                {
                    uiManager.staminaBar.Hide();                        
                }
                if(gameMaster.currentGameMode == GameMaster.GameMode.hurdling110)
                {
                    uiManager.actionControls.Hide();
                    //Ocultar botones de control de salto
                }
                if(gameMaster.currentGameMode == GameMaster.GameMode.sprint100 && fingerTapping == true)
                {
                    FingerTapping.instance.Hide();
                }
            }
            else
            {
                // An AI racer reports its simulated time instead when that time is above zero.
                if (me.zombieAI.simulatedTime > 0.0f)
                {
                    currentTime = me.zombieAI.simulatedTime;
                }
            }

            stopwatch.Add(me);
            return currentTime;
        }
        return -1;
    }

    /// <summary>
    /// Metodo que resetea las vallas, todas vuelven a estar en pie
    /// </summary>
    public void ResetHurdles()
    {
	// Calls Reset on every hurdle in the four lane arrays.
	for(int i=0; i<vallasSenda0.Length;i++)
		{
		vallasSenda0[i].Reset();
		}
	for(int i=0; i<vallasSenda1.Length;i++)
		{
		vallasSenda1[i].Reset();
		}
	for(int i=0; i<vallasSenda2.Length;i++)
		{
		vallasSenda2[i].Reset();
		}
	for(int i=0; i<vallasSenda3.Length;i++)
		{
		vallasSenda3[i].Reset();
		}
    }

    public bool WonRace(ZombieState racer)
    {
        // True when racer finished first; stopwatch must hold at least one entry.
        if(stopwatch[0] ==  racer)
        {
            return true;
        }
        return false;
    }

    
    public override void Reset(bool fullReset)
    {
        base.Reset(fullReset);
        // A full reset fetches RaceRounds and initialises it with the human's name; later resets
        // load the next round from it.
        isRacePrepared = false;
        if (fullReset)
        {
            raceRounds = GetComponent<RaceRounds>();
            raceRounds.Init(gameMaster.GetHumanPlayer().currentName);
        }
        else
        {
            raceRounds.LoadNewRound();
        }
        
        // Each racer's skeleton is reloaded for the new round.
        for(int i = 0; i < gameMaster.GetPlayers().Length; i++)
        {
            gameMaster.GetPlayers()[i].ReloadZombieSkeleton();
        }

        if (GameMaster.CurrentGameMode == GameMaster.GameMode.hurdling110)
        {
            ResetHurdles();
        }

        if (gameMaster.currentGameMode == GameMaster.GameMode.sprint400)
        {
            // The stamina gauge starts full in sprint400.
            uiManager.staminaBar.gaugeValue = 1;
        }
    }

    /*percibir la ronda actual, si no es para el player, se devuelve 0*/
    public int getCurrentRound()
    {
        // Asks RaceRounds for the flow value that matches the player's current flow.
        if (raceRounds != null)
            return raceRounds.GetCurrentFlow(raceRounds.playerCurrentFlow);
        else
            return 0;
    }
    public void printIA()
    {
         // Loads the debug display for the AI setup; called from EventStart.
         uiManager.LoadDebug();
    }
    /*sacar el promedio de todos los tiempos finales*/
	public void InitZombieIATimes()
	{
		//Getting the root the zombies

		ZombieState[] zombies = gameMaster.GetPlayers();

        //Setting the floor for this discipline

        float disciplineFloor = Mathf.Max(0.0f, IAmanager.Instance.disciplinesFloor[(int)GameMaster.CurrentGameMode]);

        // The floor for this mode, kept at 0 or above, and three measures of the human's saved
        // speed (overall average, average of the last five, last) seed the times of the AI racers.
        DisciplineTimes humanRecord = SaveData.Instance.GetDisciplineTimes(GameMaster.instance.currentGameMode);

        float humanSpeed = humanRecord.getAverageSpeed();
        float humanRecentSpeed = humanRecord.getAverageSpeedLastFive();
        float humanLastSpeed = humanRecord.getLastSpeed();

        //Init zombie IA

        for (int i = 0; i < zombies.Length; i++ )
		{

			// Only AI racers receive these values.
			if (zombies[i].AIControlled)
			{
                zombies[i].InitZombieIATimes(humanSpeed, humanRecentSpeed, humanLastSpeed, disciplineFloor);
			}

		}	

	}



	public override void EventStart ()
    {
        GameFlowManager.allowPauseCountdown = true;

		/*Setting de zombie simulations*/
		InitZombieIATimes();
        printIA();
        noOneIsPLaying = false;
        Log.D("Ronda: "+getCurrentRound());
        raceEnded = false;
        if (gameMaster.currentGameMode == GameMaster.GameMode.hurdling110)
        {
            uiManager.actionControls.Activate();
        }
        // A player already on fault at the start fails the round, and reaching maxFailures ends
        // the event with Fault status.
        if (humanPlayer.onFault)
        {
            FailRound();
            if (faultCount >= maxFailures)
            {
                this.setCurrentStatus(EventStatus.Fault);
            }
        }
        else
        {
            // Normal start: the clock, pause time and finish order are reset and the fault count
            // is cleared.
            GameMaster.CameraFollow.SetCameraPreset("Race");

            faultCount = 0;
            raceStartTime = Time.time;
            pauseTime = 0;
            stopwatch.Clear();

            // First sprint100 round only: finger tapping starts when the best of the three saved
            // speeds is at or below the floor, e.g. 5, 6 and 5.5 against a floor of 6. The flag is
            // also saved.
            if (currentRound < 1 && gameMaster.currentGameMode == GameMaster.GameMode.sprint100)
            {
                DisciplineTimes humanRecord = SaveData.Instance.GetDisciplineTimes(GameMaster.instance.currentGameMode);

                float humanSpeed = humanRecord.getAverageSpeed();
                float humanRecentSpeed = humanRecord.getAverageSpeedLastFive();
                float humanLastSpeed = humanRecord.getLastSpeed();

                float disciplineFloor = IAmanager.Instance.disciplinesFloor[(int)GameMaster.CurrentGameMode];

                if (Mathf.Max(humanSpeed, humanRecentSpeed, humanLastSpeed) <= disciplineFloor)
                {
                    FingerTapping.instance.StartTapping();
                    this.fingerTapping = true;
                    SaveData.Instance.HasFingerTapped = true;
                }
            }
            else
            {
                // Other rounds and modes run without finger tapping.
                this.fingerTapping = false;
            }
        }

        GameMaster.SetAllowPause(true);
    }

    public override void EventLoop()
    {
        // When nobody is playing, the round fails with FailRound(3) and the event stops.
        if (this.noOneIsPLaying == true)
        {
            this.noOneIsPLaying = false;
            FailRound(3);
            eventOngoing = false;
        }
            
        if (humanPlayer.onFault == true)
        {
            eventOngoing = false;
        }
        else
        {
            //Event Time Board

            if (gameMaster.playerEndedRound == false)
            {
                // The boards keep updating until the human crosses the line.
                timeBoard.SetTime(Time.time - raceStartTime - pauseTime);
                speedBoard.SetSpeed(humanPlayer.runningBehaviour.currentRunSpeed);
            }

            if (gameMaster.currentGameMode == GameMaster.GameMode.sprint400)
            {
                uiManager.staminaBar.gaugeValue = gameMaster.GetHumanPlayer().runningBehaviour.StaminaRatio;  
            }

            // The event continues until every racer has reported; e.g. with 3 of 4 finished it
            // keeps going.
            eventOngoing = stopwatch.Count < gameMaster.playerCount;
        }

    }

    public override void EventEnd()
    {
        GameFlowManager.allowPauseCountdown = false;

        //Save player result 
        if (humanPlayer.onFault == false)
        {
            // The tie is broken before the finish order goes to RaceRounds, so the swapped order
            // is what decides the next round.
            if (BreakTie())
                Log.W("los zombies empataron y fueron swicheados");
            this.raceRounds.AssignPlayersForNextRound(this.currentRound, this.stopwatch.ToArray(), gameMaster.GetHumanPlayer().roundTimes[currentRound]);

            //Evaluar el resultado del juego
            if (this.stopwatch.Count == gameMaster.playerCount)
            {
                /*Terminar la carrera para los zombies*/
                for (int i = 0; i < stopwatch.Count; i++)
                {
                    // When every racer has finished, each one gets its end-of-race animation.
                    stopwatch[i].zombieAnimator.EndRace();
                }
            }

            // The match ends after the last round, or when RaceRounds marks playerStage as -2;
            // playerStage is set back to 0 first.
            if ((currentRound >= matchRounds - 1) || (raceRounds.playerStage == -2))
            {
                this.raceRounds.playerStage = 0;
                setCurrentStatus(EventStatus.Ended);
            }
        }

        if (raceEnded == false)
        {
            raceEnded = true;
        }

        // Pause is disabled once the race is over.
        GameMaster.SetAllowPause(false);
    }

    public override void AdvanceRound()
    {
        // A call outside a running event is only logged; the round still advances and four players
        // are set up again.
        if(!GameMaster.RunningEvent)
        {
            Log.E("Llamando Advance Round en RaceMaster durante un evento que no corresponde.");
        }
        base.AdvanceRound();
        gameMaster.SetPlayers(4);
    }

    public override void HideAllHUD()
    {
        this.uiManager.DeactivateAllHUDGroups();
    }

    public override void ShowMidGUI()
    {
        uiManager.runningControls.Show();

        GameFlowManager.instance.statusBox.SetActive(true);

        // The running buttons are reactivated only once the race is prepared.
        if (isRacePrepared == true)
        {
            ActivateRunningButtons();
        }

        // Hurdle jump controls and the stamina bar are shown only in their own modes.
        if (gameMaster.currentGameMode == GameMaster.GameMode.hurdling110 && uiManager.actionControls != null)
        {
            uiManager.actionControls.Show();
        }

        if (gameMaster.currentGameMode == GameMaster.GameMode.sprint400)
        {
            uiManager.staminaBar.Show();
        }
    }

    public void ActivateRunningButtons()
    {
        uiManager.runningControls.ActivateRuninng();
    }

    public override void ShowStartingUI()
    {
        timeBoard.Align(DataBoard.DataBoardAlignment.Normal);
        timeBoard.SetTitle(LocaleLoader.GetString("ui.time"));
        timeBoard.SetTime(0);
        timeBoard.Activate();

        speedBoard.Align(DataBoard.DataBoardAlignment.Normal);
        speedBoard.SetTitle(LocaleLoader.GetString("ui.speed"));
        speedBoard.SetSpeed(0);
        speedBoard.Activate();


        uiManager.runningControls.Show();
        // The running controls are visible but inactive until ActivateRunningButtons is called;
        // hurdle controls stay inactive in the same way until EventStart activates them.
        uiManager.runningControls.DeactivateRunning();

        if (gameMaster.currentGameMode == GameMaster.GameMode.hurdling110)
        {
            uiManager.actionControls.Show();
            uiManager.actionControls.Deactivate();
        }

        if (gameMaster.currentGameMode == GameMaster.GameMode.sprint400)
        {
            uiManager.staminaBar.Show();
        }
    }

    /// <summary>
    /// Metodo que rompe el empate, si existe
    /// 
    /// El método solo se llama cuando lo termina, le paso los datos y el lo asigna a la ronda. No sabemos si el player
    /// termino, solo recibe la data y evalua posibilidad de empate.
    /// </summary>
    public bool BreakTie()
    {
        // Looks for an entry carrying the human's name whose round time equals that of the racer
        // just ahead of it.
        int roundActual = GameMaster.GetRaceMaster.currentRound; //ronda actual
        bool empate = false;
        for(int i = 1; i < stopwatch.Count;i++)
        {
            //Los relojes tienen el mismo valor y la ronda la termino el player actual
            if (stopwatch[i].roundTimes[roundActual] == stopwatch[i - 1].roundTimes[roundActual]
                && stopwatch[i].currentName == GameMaster.instance.GetHumanPlayer().currentName)
            {
                empate = true;
            }
        }

        //Se rompe el empate
        if(empate)
        {
            Log.E("Empataron? Se trata de switchear a los jugadores");
            // On a tie the human swaps places with the racer just ahead, e.g. [A 12.3, human 12.3,
            // B] becomes [human, A, B]. The return value tells whether a tie was found.
            for (int i = 0; i < stopwatch.Count; i++)
            {
                if (stopwatch[i].currentName == GameMaster.instance.GetHumanPlayer().currentName)
                {
                    if(stopwatch[i-1].roundTimes[roundActual] == stopwatch[i-1].roundTimes[roundActual])
                    {
                        ZombieState aux = stopwatch[i];
                        stopwatch[i] = stopwatch[i - 1];
                        stopwatch[i - 1] = aux;

                        Log.E("Switcheo exitoso");
                    }
                    else
                        Log.E("Switcheo no realizado");

                }
            }
        }

        return empate;
    }

    //metodo que hace trampa
    public void Cheat(int pos)
    {
        // Debug helper that places all racers at fixed x positions so the human ends in place pos
        // (1 to 4), with AI racers filling the places ahead and behind.
        bool isFirstZombie = false;
        bool isSecondZombie = false;

        int firstX = 0;
        int middleX = 0;
        int lastX = 0;

        // X targets per mode; other modes leave all three at 0.
        switch (gameMaster.currentGameMode)
        {
            case GameMaster.GameMode.hurdling110:
                firstX = 110; //110m
                middleX = 100;// 100m
                lastX = 90;//90m
                break;
            case GameMaster.GameMode.sprint100:
                firstX = 100; //100m
                middleX = 95;// 95m
                lastX = 90;//90m
                break;
            case GameMaster.GameMode.sprint400:
                firstX = 401; //401m
                middleX = 390;// 390m
                lastX = 380;//380m
                break;
            default:
                break;
        }



        ZombieState[] players = gameMaster.GetPlayers();
        switch (pos)
        {
            // Place 1: the human goes to firstX and every AI racer to lastX.
            case (1):
                //Player 1
                for (int i = 0; i < players.Length; i++)
                {
                    if (players[i].AIControlled == true)
                    {
                        players[i].transform.position = new Vector2(lastX, players[i].transform.position.y);
                    }
                    else
                    {
                        players[i].transform.position = new Vector2(firstX, players[i].transform.position.y);
                    }
                }
                break;
            // Place 2: the first AI racer found goes to firstX, the human to middleX and the rest
            // to lastX.
            case (2):
                //Player 2
                for (int i = 0; i < players.Length; i++)
                {
                    if (players[i].AIControlled == true)
                    {
                        if (isFirstZombie == false)
                        {
                            players[i].transform.position = new Vector2(firstX, players[i].transform.position.y);
                            isFirstZombie = true;
                        }
                        else
                        {
                            players[i].transform.position = new Vector2(lastX, players[i].transform.position.y);
                        }
                    }
                    else
                    {
                        players[i].transform.position = new Vector2(middleX, players[i].transform.position.y);
                    }
                }
                break;
            // Place 3: the first two AI racers go to firstX, the human to middleX and the rest to
            // lastX.
            case (3):
                //Player 3
                for (int i = 0; i < players.Length; i++)
                {
                    if (players[i].AIControlled == true)
                    {
                        if (isFirstZombie == false)
                        {
                            players[i].transform.position = new Vector2(firstX, players[i].transform.position.y);
                            isFirstZombie = true;
                        }else if (isSecondZombie == false)
                        {
                            players[i].transform.position = new Vector2(firstX, players[i].transform.position.y);
                            isSecondZombie = true;
                        }
                        else
                        {
                            players[i].transform.position = new Vector2(lastX, players[i].transform.position.y);
                        }
                    }
                    else
                    {
                        players[i].transform.position = new Vector2(middleX, players[i].transform.position.y);
                    }
                }
                break;
            // Place 4: every AI racer goes to firstX and the human to lastX. Any other pos moves
            // nobody.
            case (4):
                //Player 4
                for (int i = 0; i < players.Length; i++)
                {
                    if (players[i].AIControlled == true)
                    {
                        players[i].transform.position = new Vector2(firstX, players[i].transform.position.y);
                    }
                    else
                    {
                        players[i].transform.position = new Vector2(lastX, players[i].transform.position.y);
                    }
                }
                break;
        }
    }

    public override void EndRound()
    {
        
    }

    /// <summary>
    /// Editor validation: an ending line placed before the start is moved 10 past it, e.g. start 5
    /// with end 3 becomes 15.
    /// </summary>
    void OnValidate()
    {
        if(endingLineX < startingLineX)
        {
            endingLineX = startingLineX + 10;
        }
    }
}
