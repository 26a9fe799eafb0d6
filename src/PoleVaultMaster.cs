/*
 * Runs a pole vault attempt as a per-frame state machine on the human player's vault stage, with a
 * bar that rises with the round number. ShowStartingUI and EventStart set up the height and speed
 * boards, the power gauge and the camera. EventLoop checks speed and position in the Start stage,
 * knocks the bar off when the player passes too low through the bar zone in the Air stage, and
 * judges the landing. Failures from the stages go through Fail, which faults the player, fails the
 * round and ends the event. Reset moves the bar and grows the height adjusters when the height has
 * risen, and EventEnd restores them once maxFailures is reached.
 */
using UnityEngine;

public class PoleVaultMaster : EventMaster
{
    public float poleAnchorDistance;
    /// <summary>
    /// Amount added to the z scale of heightAdjusters each time the bar rises.
    /// </summary>
    public float heightAdjusterRatio = 0.1f;

    /// <summary>
    /// Bar height for round 0; each round adds heightIncrement, as computed in currentHeight.
    /// </summary>
    public float startingHeight = 4f;
    public float heightIncrement = 0.2f;
    public float slowMotionTimeScale;

    public Transform vaultBar;
    public Transform heightAdjusters;

    /// <summary>
    /// X position of the bar, which a landing must also pass.
    /// </summary>
    public float laneLength = 38f;
    /// <summary>
    /// Half-width of the bar zone around laneLength, and also the margin above the bar used in the
    /// knock-down test.
    /// </summary>
    public float barThreshold = 1f;
    public float floorHeight;

    /// <summary>
    /// Per-attempt flags cleared in Reset: playerCrossedBar makes the bar fall only once,
    /// jumpedEnought records that the player rose above the bar near it, and failFlag keeps the
    /// Start-stage failure to a single scheduling.
    /// </summary>
    private bool playerCrossedBar = false;
    private bool jumpedEnought;

    DataBoard heightBoard;
    DataBoard speedBoard;

    /// <summary>
    /// Height the adjusters were last scaled for, so they grow only once for each rise in height.
    /// </summary>
    private float oldHeight;

    /// <summary>
    /// Adjuster scale captured in Initialize and restored when the event ends in fault.
    /// </summary>
    private Vector3 originalheight;

    private bool failFlag = false;

    protected override void Initialize()
    {
        // The original scale is captured only in pole vault mode with a GameMaster present.
        if (GameMaster.instance != null && GameMaster.CurrentGameMode == GameMaster.GameMode.poleVault)
        {
            this.originalheight = heightAdjusters.transform.localScale;
        }

        heightBoard = uiManager.dataBoardLeft;
        speedBoard = uiManager.dataBoardRight;

        oldHeight = this.currentHeight;
    }

    public override void Reset(bool fullReset)
    {
        playerCrossedBar = false;
        jumpedEnought = false;

        failFlag = false;

        // Only a full reset clears the fault count, so faults carry across rounds.
        if (fullReset)
        {
            faultCount = 0;
        }

        UpdateStatusText();
        
        base.Reset(fullReset);
        // Compared after base.Reset. When currentHeight has risen, e.g. from 4.0 to 4.2, the
        // adjusters grow once by heightAdjusterRatio on z and oldHeight catches up.
        if (currentHeight > oldHeight)
        {
            this.heightAdjusters.transform.localScale += new Vector3(0, 0, heightAdjusterRatio);
            oldHeight = currentHeight;
        }

        // The bar sits at currentHeight in local space.
        vaultBar.transform.localPosition = new Vector3(0, currentHeight);
    }

    /// <summary>
    /// Overrides the base status text update with no action for this event.
    /// </summary>
    protected override void UpdateStatusText()
    {
    }

    public override void ShowStartingUI()
    {
        heightBoard.Align(DataBoard.DataBoardAlignment.Normal);
        heightBoard.SetText(this.currentHeight.ToString("N2") + "m");
        heightBoard.SetTitle(LocaleLoader.GetString("ui.height"));
        heightBoard.Activate();


        speedBoard.Align(DataBoard.DataBoardAlignment.Normal);
        speedBoard.SetSpeed(0);
        speedBoard.SetTitle(LocaleLoader.GetString("ui.speed"));
        speedBoard.Activate();


        uiManager.runningControls.Show();
        uiManager.actionControls.Show();


        // The power gauge starts empty; the Start and Vault stages then copy the vaulting
        // PowerRatio into it.
        uiManager.powerBar.Show();
        uiManager.powerBar.gaugeValue = 0;
    }

	public override void EventStart ()
    {

        uiManager.powerBar.gaugeValue = 0;

        GameMaster.CameraFollow.SetCameraPreset("Far");

        GameMaster.SetAllowPause(true);
	}

    public override void EventLoop()
    {
        //Eval Event evolution
        switch (this.humanPlayer.currentVaultStage)
        {
            // Run: the action button stays inactive until the Start stage.
            case (ZombieState.VaultStage.Run):
                uiManager.actionControls.Deactivate();
                speedBoard.SetSpeed(humanPlayer.runningBehaviour.currentRunSpeed);

                if(noOneIsPLaying)
                {
                    Fail();
                }
                break;

            case (ZombieState.VaultStage.Start):
                uiManager.actionControls.Activate();
                uiManager.runningControls.Hide();
                speedBoard.SetSpeed(humanPlayer.runningBehaviour.currentRunSpeed);
                uiManager.powerBar.gaugeValue = this.humanPlayer.vaultingBehaviour.PowerRatio;

                // Start fails when speed drops under 0.4 or the player passes the bar line on
                // foot. failFlag keeps this to one run; speed is capped at 4 and Fail runs 1
                // second later.
                if ((humanPlayer.runningBehaviour.currentRunSpeed < 0.4f || humanPlayer.position.x > laneLength) && failFlag == false)
                {
                    failFlag = true;
                    humanPlayer.runningBehaviour.currentMode = ZombieRun.RunMode.Normal;
                    humanPlayer.runningBehaviour.currentRunSpeed = Mathf.Min(4f, humanPlayer.runningBehaviour.currentRunSpeed);
                    humanPlayer.zombieAnimator.FailVault();

                    uiManager.runningControls.Hide();
                    uiManager.actionControls.Hide();
                    Invoke("Fail", 1.0f);
                }
                break;
            case (ZombieState.VaultStage.Vault):
                uiManager.powerBar.gaugeValue = this.humanPlayer.vaultingBehaviour.PowerRatio;
                break;
            case (ZombieState.VaultStage.Air):
                uiManager.actionControls.Hide();
                // Air: inside laneLength ± barThreshold and below currentHeight + barThreshold +
                // floorHeight, the bar is knocked off once and the attempt fails. E.g. lane 38,
                // threshold 1, floor 0 and height 4.2: x 38.5 with y 5.0 fails.
                if (this.humanPlayer.position.x > this.laneLength - this.barThreshold)
                {
                    if (this.humanPlayer.position.x < this.laneLength + this.barThreshold)
                    {
                        if (this.humanPlayer.position.y < this.currentHeight + this.barThreshold + floorHeight && playerCrossedBar == false)
                        {
                            this.playerCrossedBar = true;
                            FindObjectOfType<VaultBar>().Dismount();
                            this.Fail();
                        }
                    }
                }
                // Being above the bar height while x is under laneLength + 2 counts as clearing
                // it; e.g. x 39.5 counts with a lane of 38.
                if (this.humanPlayer.position.y > this.currentHeight )
                {
                    if(this.humanPlayer.position.x - 2 < this.laneLength)
                    {
                        this.jumpedEnought = true;
                    }
                }
                break;
            case (ZombieState.VaultStage.Land):
                // Land: landing short of the bar line, or without jumpedEnought, is a fault. In
                // either case the height is stored as this round's result, the checks stop and the
                // event ends.
                if (this.humanPlayer.position.x < laneLength || jumpedEnought == false)
                            {
                                humanPlayer.Fault();
                                startFault = true;
                                FailRound();

                }
                gameMaster.stopChecking();
                humanPlayer.roundTimes[currentRound] = currentHeight;
                humanPlayer.runningBehaviour.currentMode = ZombieRun.RunMode.Stop;
                this.eventOngoing = false;

                uiManager.powerBar.Hide();
                //desactiva el running cotrols
                uiManager.runningControls.Hide();
                uiManager.actionControls.Hide();
                
                break;
            case (ZombieState.VaultStage.Fail):
                // The Fail stage calls Fail whenever the player is on fault.
                if(this.humanPlayer.onFault)
                {
                    Fail();
                }
                break;
        }
    }

    public override void EventEnd()
    {
        // After maxFailures faults the adjusters return to their captured scale and the event ends
        // with Fault status.
        if (faultCount >= maxFailures)
        {
            this.heightAdjusters.localScale = this.originalheight;
            setCurrentStatus(EventStatus.Fault);
        }
    }

    public override void HideAllHUD()
    {
        uiManager.runningControls.Hide();
        uiManager.actionControls.Hide();
    }

    public override void ShowMidGUI()
    {
        uiManager.runningControls.Show();
        uiManager.actionControls.Show();

    }

    public override void EndRound()
    {
        
    }

    /// <summary>
    /// Failure path shared by several stages: it faults the player, stops the checks, flags
    /// startFault and fails the round before ending the event.
    /// </summary>
    void Fail()
    {
        humanPlayer.runningBehaviour.currentMode = ZombieRun.RunMode.Normal;
        this.humanPlayer.Fault();
        this.gameMaster.stopChecking();
        this.startFault = true;

        FailRound();

        this.eventOngoing = false;
    }

    /// <summary>
    /// Bar height for the round is startingHeight + heightIncrement × currentRound, e.g. 4 + 0.2 ×
    /// 3 = 4.6.
    /// </summary>
    float currentHeight
    {
        get { return startingHeight + heightIncrement * currentRound; }
    }

    /// <summary>
    /// Editor gizmo: draws a red wire box built from laneLength, barThreshold, startingHeight and
    /// floorHeight to show the bar zone.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;

        Bounds visualbar = new Bounds();
        visualbar.min = new Vector3(laneLength - barThreshold, startingHeight + barThreshold + floorHeight);
        visualbar.max = new Vector3(laneLength + barThreshold, floorHeight);


        Gizmos.DrawWireCube(visualbar.center, visualbar.size);
    }
}
