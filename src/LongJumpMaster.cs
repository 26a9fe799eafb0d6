/*
 * Drives a long jump attempt as a per-frame state machine on the human player's jump stage,
 * normally going from Run through Jump and Air to Land. Run updates the speed board until the
 * player enters the charge zone before jumpLaneLength. Jump waits for take-off, or faults when the
 * lane end is reached on the ground. Air shows the distance flown past the lane end and schedules
 * FinishJump after touchdown. Each fault this class detects sets failed, calls GenericFault and
 * leads to StartFail, which forces the Land stage; Land stops the runner and requests
 * EndGameDelay, and Reset clears the once-only flags before the base reset.
 */
using UnityEngine;

public class LongJumpMaster : EventMaster
{
    /// <summary>
    /// Take-off limit: leaving the ground while position.x is above this value, but still within
    /// jumpLaneLength, is already a fault.
    /// </summary>
    public float legalJumpDistance = 40.0f;

    /// <summary>
    /// Length of the stretch before jumpLaneLength where the Run stage switches to Jump; e.g. with
    /// a lane end of 50 and 6 here, the switch happens once x passes 44.
    /// </summary>
    public float chargeDistance = 6f;
    /// <summary>
    /// Written from MasterConfiguration.UpdateValues.
    /// </summary>
    public float slowMotionTimeScale = 0.3f;
    /// <summary>
    /// X coordinate of the end of the run-up: take-off must happen at or before it, and the landing
    /// must be beyond it.
    /// </summary>
    public float jumpLaneLength;
    public UIsingleController fixture;
    public ParticleSystem dust;
    /// <summary>
    /// Marker whose x position decides when a failed jumper starts the fall animation, the dust and
    /// the sounds.
    /// </summary>
    public Transform ZombieFall;

    DataBoard speedBoard;
    DataBoard distanceBoard;

	// Use this for initialization
	protected override void Initialize ()
    {
        // The right board shows speed and the left board shows distance for the whole event.
        speedBoard = uiManager.dataBoardRight;
        distanceBoard = uiManager.dataBoardLeft;
	}
	
    /// <summary>
    /// Per-round flags cleared in Reset: failed keeps the fault handling to one run, endendjump
    /// guards the landing step, dustplaying starts the dust once and gameEnded limits EndGameDelay
    /// to one call.
    /// </summary>
    bool failed;
    bool endendjump;
    bool dustplaying;
    bool gameEnded;

    public override void Reset(bool fullReset)
    {
        gameEnded = false;
        failed = false;
        dustplaying = false;
        endendjump = false;

        base.Reset(fullReset);
    }

    public override void ShowStartingUI()
    {
        // Each board is aligned, titled, shown and zeroed before the run starts.
        speedBoard.Align(DataBoard.DataBoardAlignment.Normal);
        speedBoard.SetTitle(LocaleLoader.GetString("ui.speed"));
        speedBoard = uiManager.dataBoardRight;
        speedBoard.Activate();
        speedBoard.SetSpeed(0);

        distanceBoard.Align(DataBoard.DataBoardAlignment.Normal);
        distanceBoard.SetTitle(LocaleLoader.GetString("ui.distance"));
        distanceBoard = uiManager.dataBoardLeft;
        distanceBoard.Activate();
        distanceBoard.SetDistance(0);


        // Controls are shown but inactive: EventStart enables running, and the action button is
        // enabled only on entering the Jump stage.
        uiManager.actionControls.Deactivate();
        uiManager.actionControls.Show();
        uiManager.runningControls.DeactivateRunning();
        uiManager.runningControls.Show();
    }

    public override void EventStart()
    {
        // Putting the player in the Run stage here is what EventLoop then picks up.
        uiManager.runningControls.ActivateRuninng();
        humanPlayer.currentJumpStage = ZombieState.JumpStage.Run;
        humanPlayer.runningBehaviour.currentMode = ZombieRun.RunMode.Normal;
        GameMaster.CameraFollow.SetCameraPreset("Close");

        GameMaster.SetAllowPause(true);
    }

    public override void EventLoop()
    {
        // When the base class reports that nobody is playing, the round fails at once, and
        // StartFail is called directly rather than after the 2 second delay used by the other
        // faults.
        if(this.noOneIsPLaying)
        {
            this.noOneIsPLaying = false;
            this.failed = true;
            gameMaster.GenericFault();
            StartFail();
        }

        switch (humanPlayer.currentJumpStage)
        {
            case ZombieState.JumpStage.Run:
                // The pause countdown is allowed while running and withdrawn as soon as the player
                // is on fault, which also ends the event.
                GameFlowManager.allowPauseCountdown = true;
                if(humanPlayer.onFault)
                {
                    GameFlowManager.allowPauseCountdown = false;
                    eventOngoing = false;
                }

                speedBoard.SetSpeed(humanPlayer.runningBehaviour.currentRunSpeed);

                // Entering the charge zone switches to Jump. Speed is raised to at least 1 (e.g.
                // 0.6 becomes 1), the action control is enabled and the camera widens.
                if (humanPlayer.position.x > this.jumpLaneLength - this.chargeDistance)
                {
                    humanPlayer.longrun = true;
                    humanPlayer.currentJumpStage = ZombieState.JumpStage.Jump;

                    humanPlayer.runningBehaviour.currentRunSpeed = Mathf.Max(1f, humanPlayer.runningBehaviour.currentRunSpeed);
                    speedBoard.SetSpeed(humanPlayer.runningBehaviour.currentRunSpeed);

                    uiManager.actionControls.Activate();
                    GameMaster.CameraFollow.SetCameraPreset("Far");
                }
                break;
            case ZombieState.JumpStage.Jump:
                speedBoard.SetSpeed(humanPlayer.runningBehaviour.currentRunSpeed);

                // Leaving the ground at or before the lane end is the take-off: the controls hide,
                // the stage moves to Air and the time scale returns to 1. A take-off past
                // legalJumpDistance still goes to Air, but it is marked failed and StartFail is
                // scheduled 2 seconds later.
                if(humanPlayer.position.x <= this.jumpLaneLength && humanPlayer.isGrounded == false)
                {
                    uiManager.actionControls.Hide();
                    uiManager.runningControls.Hide();
                    if (humanPlayer.position.x > legalJumpDistance && failed == false)
                    {
                        GameFlowManager.allowPauseCountdown = false;
                        failed = true;
                        gameMaster.GenericFault();
                        Invoke("StartFail", 2);
                    }
                    humanPlayer.currentJumpStage = ZombieState.JumpStage.Air;
                    GameMaster.targetTimeScale = 1f;

                }
                else if(humanPlayer.position.x >= this.jumpLaneLength && failed == false)
                {
                    // Reaching the lane end still on the ground fails the jump; failed keeps this
                    // from repeating on later frames while StartFail is pending.
                    GameFlowManager.allowPauseCountdown = false;
                    failed = true;
                    gameMaster.GenericFault();
                    Invoke("StartFail", 2);
                }

                // Once failed, and after the player passes the ZombieFall marker, the fail
                // animation is requested every frame. Dust, fall sound and protest sound start
                // only once. The dust then follows the player while the runner slows down.
                if (ZombieFall.position.x <= humanPlayer.position.x && failed == true)
                {
                    humanPlayer.zombieAnimator.FailLongJump();
                    if (dustplaying == false)
                    {
                        dustplaying = true;
                        dust.renderer.sortingLayerName = "Foreground";
                        dust.Play();

                        humanPlayer.fxManager.PlayFallSound();
                        humanPlayer.fxManager.PlayProtesta();
                    }
                    dust.transform.position = humanPlayer.position;
                    humanPlayer.runningBehaviour.DecelerateRaceEnd(1);
                }

                break;
            case ZombieState.JumpStage.Air:    
                // During flight the base checks are stopped and the pause countdown is withdrawn.
                gameMaster.stopChecking();
                if (GameFlowManager.allowPauseCountdown)
                {
                    GameFlowManager.allowPauseCountdown = false;
                }

                if (!this.humanPlayer.isGrounded)
                {
                    // The distance shown is the overshoot past the lane end divided by 1.8; e.g. 9
                    // units past it shows 5. Nothing is shown before the lane end is crossed.
                    if((humanPlayer.transform.position.x - jumpLaneLength) > 0)
                    {
                        distanceBoard.SetDistance((humanPlayer.transform.position.x - jumpLaneLength) / 1.8f);
                    }
                }
                else if(endendjump == false)
                {
                    // Landing is handled once: landing short of the lane end is a fault, speed is
                    // capped at 0.5 and FinishJump moves the stage to Land 2 seconds later.
                    endendjump = true;
                    if(humanPlayer.position.x < this.jumpLaneLength && failed == false)
                    {
                        GameFlowManager.allowPauseCountdown = false;
                        failed = true;
                        gameMaster.GenericFault();
                        Invoke("StartFail", 2);
                    }

                    humanPlayer.fxManager.PlayFallSound();

                    humanPlayer.runningBehaviour.currentRunSpeed = Mathf.Min(0.5f, humanPlayer.runningBehaviour.currentRunSpeed);

                    Invoke("FinishJump", 2);
                }

                break;
            case ZombieState.JumpStage.Land: 
                // Land stops the runner unless the player is on fault, in which case the animator
                // is told the race is over instead; EndGameDelay is requested only once per round.
                GameFlowManager.allowPauseCountdown = false;

                if (!humanPlayer.onFault)
                {
                    humanPlayer.runningBehaviour.currentMode = ZombieRun.RunMode.Stop;
                }
                else
                {
                    humanPlayer.zombieAnimator.terminoCarrera = true;
                }
                if(gameEnded == false)
                {
                    EndGameDelay(2.0f);
                    gameEnded = true;
                }
                break;
        }
	}

    /// <summary>
    /// Invoked by name from the Air stage 2 seconds after touchdown.
    /// </summary>
    public void FinishJump()
    {
        humanPlayer.currentJumpStage = ZombieState.JumpStage.Land;
    }
    
    public override void HideAllHUD()
    {
        this.uiManager.DeactivateAllHUDGroups();
        speedBoard.Deactivate();
    }

    public override void ShowMidGUI()
    {
        // After a pause the status box and speed board come back; the controls come back only
        // while the player is still in Run or Jump.
        GameFlowManager.instance.statusBox.SetActive(true);
        speedBoard.Activate();

        switch (humanPlayer.currentJumpStage)
        {
            case ZombieState.JumpStage.Run:
            case ZombieState.JumpStage.Jump:
                uiManager.runningControls.Show();
                uiManager.actionControls.Show();
                break;
        }
    }

    /// <summary>
    /// Invoked by name after a delay, or directly when nobody plays. It hides the controls, caps
    /// speed at 4 (e.g. 7.2 becomes 4), plays the failed jump and sets the stage to Land so the
    /// round can finish.
    /// </summary>
    void StartFail()
    {
        uiManager.runningControls.Hide();
        uiManager.actionControls.Hide();
        humanPlayer.runningBehaviour.currentRunSpeed = Mathf.Min(4f, humanPlayer.runningBehaviour.currentRunSpeed);
        humanPlayer.jumpingBehaviour.FailLongJump();
        humanPlayer.currentJumpStage = ZombieState.JumpStage.Land;
    }

    public override void EventEnd()
    {
        // The match ends only after the last round, e.g. round index 2 when matchRounds is 3.
        if (currentRound >= matchRounds - 1)
        {
            setCurrentStatus(EventStatus.Ended);
        }
    }

    public override void EndRound()
    {
        
    }

}
