/*
 * Central per-runner component. It holds the lane, control mode, race flags, per-round results and
 * links to the running, jumping, vaulting, throwing, effects and AI components. Awake loads
 * profile data, skeleton and training ratio only for the human, and links ZombieAI only for AI
 * runners. Reset prepares the runner for a round: it clears flags, re-fetches and resets the
 * behaviours the current mode uses, moves the runner to its start, then copies that mode's tuning
 * from the shared ControlPanel onto them. EndRound stores the round's result, either a time
 * reported by the race master or a long-jump distance taken from x position.
 */
using UnityEngine;

public class ZombieState : MonoBehaviour
{
	public enum ExpectedInput
	{
		None,
		Right,
		Left
	}

	public enum ZombieNames
	{
		Otto,
		Fred,
		Kat,
		Gary,
		Candy,
		Jackie,
		Robb,
		Bones
	}

	public enum JumpStage
	{
		Run,
		Jump,
		Air,
		Land
	}

	public enum ThrowStage
	{
		Run,
		Spin,
		Throw,
		Air,
		Land
	}

	/// <summary>
	/// Stages advanced by ZombieVault: Run until startVaultPos, Start while charging, Vault along
	/// the pole arc, then Air and Land. Fail follows a full charge that is released before the
	/// jump.
	/// </summary>
	public enum VaultStage
	{
		Run,
		Start,
		Vault,
		Air,
		Land,
		Fail
	}

	public int mySenda;
	public bool AIControlled;

	/// <summary>
	/// Per-round results: race times for timed events, or long-jump distances, whose index is
	/// clamped to 0..4.
	/// </summary>
	public float[] roundTimes;
	public float[] roundDistances;
	public float lasttime;
	
	public JumpStage currentJumpStage;
	public VaultStage currentVaultStage;
	public ThrowStage currentThrowStage;

	public ZombieSkeletonAnimator zombieAnimator;
	public ZombieRun runningBehaviour;
	public ZombieJump jumpingBehaviour;
	public ZombieVault vaultingBehaviour;
	public ZombieAI zombieAI;
	public ZombieThrow throwingBehaviour;
	public FxManagment fxManager;
	public ControlPanel panel;

	public Vector3 startingPosition;

	public bool endedRace;
	public bool onFault;
	public bool cancelledEvent;

	public bool wonRace;

	public ZombieNames currentName;

	public int currentRound;

	public int lastRound;

	public bool longrun;

	/// <summary>
	/// Finishing place for the round, written by setEndPosition and read by getEndPosition.
	/// </summary>
	private int currentRoundPosition;
	
	public AudioSource failSound;

	void Awake()
	{
		// Profile setup, skeleton choice and training ratio apply only to the human runner. AI
		// runners get their skeleton through ReloadZombieSkeleton.
		if (!AIControlled)
		{
			ProfileData.Initialize();
			ProfileData.SetInitialAttrValues();
			ProfileData.SetDisciplinePerformances();

			currentName = SaveData.Instance.CurrentZombiePlayer;
			zombieAnimator.ChangeZombie(SkeletonListMaster.Instance.getSkeletonByName(currentName));

			LoadRatio();
		}

		if (AIControlled)
		{
			zombieAI = gameObject.GetComponent<ZombieAI>();
		}
		else
		{
			zombieAI = null;
		}
	}

	/// <summary>
	/// The three running events share one ratio. Modes missing from the switch leave trainingratio
	/// unchanged.
	/// </summary>
	void LoadRatio()
	{
		switch (GameMaster.CurrentGameMode)
		{
			case GameMaster.GameMode.sprint100:
			case GameMaster.GameMode.sprint400:
			case GameMaster.GameMode.hurdling110:
				trainingratio = panel.consumeRunningRatio;
				break;

			case GameMaster.GameMode.hammerThrow:
				trainingratio = panel.consumeHammeRatio;
				break;
			
			case GameMaster.GameMode.javelinThrow:
				trainingratio = panel.consumeJavelinRatio;
				break;
			
			case GameMaster.GameMode.poleVault:
				trainingratio = panel.consumeVaultRatio;
				break;
			
			case GameMaster.GameMode.longJump:
				trainingratio = panel.consumeJumpRatio;
				break;
		}
	}

	/// <summary>
	/// Only usable on AI runners, because Awake leaves zombieAI null for the human.
	/// </summary>
	public void InitZombieIATimes()
	{
		zombieAI.InitTImes();
	}

	public void InitZombieIATimes(float avgSpeed, float avgSpeedLast5Times, float avgLastRun, float speedFloor)
	{
		zombieAI.InitTImes(avgSpeed, avgSpeedLast5Times, avgLastRun, speedFloor);
	}
	
	public void ReloadZombieSkeleton()
	{
		// The human's skeleton was set in Awake, so only AI runners reload theirs from
		// currentName. Both kinds are then moved to their feet.
		if(AIControlled)
		{
			zombieAnimator.ChangeZombie(SkeletonListMaster.Instance.getSkeletonByName(currentName));
		}
		zombieAnimator.MoveToFeet();
	}

	public void Reset(bool fullReset)
	{
		fxManager = GetComponentInChildren<FxManagment>();

		wonRace = false;
		longrun = false;
		endedRace = false;
		onFault = false;
		cancelledEvent = false;

		// A full reset replaces roundTimes with a fresh array sized RaceRoundsPerMatch, dropping
		// earlier results. For the human it also clears the best vault or throw.
		if (fullReset)
		{
			roundTimes = new float[GameMaster.RaceRoundsPerMatch];
			if (!AIControlled)
			{
				if (GameMaster.CurrentGameMode == GameMaster.GameMode.poleVault)
					vaultingBehaviour.highestVault = 0f;

				else if (GameMaster.CurrentGameMode == GameMaster.GameMode.hammerThrow ||
				         GameMaster.CurrentGameMode == GameMaster.GameMode.javelinThrow)
					throwingBehaviour.longestThrow = 0f;
			}
		}

		// The previous round is kept before the current round is read from the race master.
		lastRound = currentRound;
		currentRound = GameMaster.GetRaceMaster.getCurrentRound();
		
		runningBehaviour = GetComponent<ZombieRun>();
		
		if (GameMaster.CurrentGameMode == GameMaster.GameMode.longJump ||
		    GameMaster.CurrentGameMode == GameMaster.GameMode.hurdling110)
		{
			jumpingBehaviour = GetComponent<ZombieJump>();
			jumpingBehaviour.Reset();
		}

		// AI counters restart each round, and the hurdle index returns to the first hurdle.
		if (AIControlled)
		{
			zombieAI.keepRunning = false;
			zombieAI.simulatedTime = 0.0f;
			if (GameMaster.CurrentGameMode == GameMaster.GameMode.hurdling110)
			{
				zombieAI.hurdleIndex = 0;
			}
		}

		RelocateToStartingLine();

		if (zombieAnimator != null)
		{
			zombieAnimator.Reset();
		}

		// The hammer throw is the only mode whose run behaviour is not reset here.
		if (GameMaster.CurrentGameMode != GameMaster.GameMode.hammerThrow)
		{
			runningBehaviour.Reset();
			runningBehaviour.currentMode = ZombieRun.RunMode.Normal;	
		}

		if (GameMaster.CurrentGameMode == GameMaster.GameMode.poleVault && vaultingBehaviour)
		{
			vaultingBehaviour.Reset();
			GameMaster.instance.ActionInputReleased();
			// The vault component is re-fetched only when one was already linked.
			vaultingBehaviour = GetComponent<ZombieVault>();
		}

		if ((GameMaster.CurrentGameMode == GameMaster.GameMode.hammerThrow ||
		     GameMaster.CurrentGameMode == GameMaster.GameMode.javelinThrow) && throwingBehaviour)
		{
			throwingBehaviour.Reset();
		}

		// Tuning is applied last, after every behaviour has been reset.
		OverwriteCustomizableProperties();
		
	}
	
	float trainingratio;
	
	/// <summary>
	/// Copies mode-specific tuning from the panel onto the behaviours and resets the jump stage.
	/// Long jump and javelin reuse the 100m acceleration values. The pole vault and throw branches
	/// check for their component first; the running branches assume runningBehaviour is present.
	/// </summary>
	void OverwriteCustomizableProperties()
	{
		currentJumpStage = JumpStage.Run;

		switch (GameMaster.CurrentGameMode)
		{
			case GameMaster.GameMode.sprint100:
				
				runningBehaviour.acceleration = panel.acceleration100;
				runningBehaviour.deceleration = panel.deceleration100;
				
				runningBehaviour.maxRunSpeed = panel.maxRunSpeed100;
				
				runningBehaviour.accelerationCurve = panel.accelerationCurveRunning;
				runningBehaviour.learningCurve = panel.learningCurveRunning;
				runningBehaviour.decelerationCurve = panel.decelerationCurvePenalty;
				break;

			case GameMaster.GameMode.hurdling110:
				
				runningBehaviour.acceleration = panel.acceleration110;
				runningBehaviour.deceleration = panel.deceleration110;
				
				runningBehaviour.maxRunSpeed = panel.maxRunSpeed110;
				
				runningBehaviour.accelerationCurve = panel.accelerationCurveRunning;
				runningBehaviour.learningCurve = panel.learningCurveRunning;
				runningBehaviour.decelerationCurve = panel.decelerationCurvePenalty;
				
				runningBehaviour.decelerationDuringJumpInHurdles =
					panel.decelerationDuringJumpInHurdles;
				runningBehaviour.decelerationCurveDuringJumpInHurdles =
					panel.decelerationCurveDuringJumpInHurdles;

				jumpingBehaviour.jumpPower = panel.jumpPower110;
				jumpingBehaviour.gravity = panel.gravity110;
				jumpingBehaviour.hurdleJumpDifficulty = panel.hurdleJumpDifficulty;
				jumpingBehaviour.penalizacionPorGolpe = panel.penalizacionPorGolpe110;
				break;

			case GameMaster.GameMode.sprint400:
				
				runningBehaviour.acceleration = panel.acceleration400;
				runningBehaviour.deceleration = panel.deceleration400;
				
				runningBehaviour.maxRunSpeed = panel.maxRunSpeed400;

				runningBehaviour.staminaCurveBar = panel.staminaCurveBar;
				runningBehaviour.staminaCurvePenalty = panel.staminaCurvePenalty;

				runningBehaviour.staminaRegeneration = panel.staminaRegen;
				
				runningBehaviour.accelerationCurve = panel.accelerationCurveRunning;
				runningBehaviour.learningCurve = panel.learningCurveRunning;
				
				
				runningBehaviour.staminaConsume = panel.staminaConsume;
				runningBehaviour.decelerationCurve = panel.decelerationCurvePenalty;

				runningBehaviour.staminaRegenerationCurveBar = panel.staminaRegenerationCurveBar;
				
				break;

			case GameMaster.GameMode.longJump:
				jumpingBehaviour.longestJump = 0f;
				
				
				jumpingBehaviour.jumpPower = panel.jumpPowerLong;
				jumpingBehaviour.jumpPowerCurve = panel.jumpPowerCurve;
				jumpingBehaviour.gravity = panel.gravityJump;

				jumpingBehaviour.jumpAngleBuildupRate = panel.jumpChargeBuildupRate;
				jumpingBehaviour.jumpAngleCurve = panel.jumpAngleCurve;

				jumpingBehaviour.minJumpAngle = panel.minLongJumpAngle;
				jumpingBehaviour.maxJumpAngle = panel.maxLongJumpAngle;

				runningBehaviour.acceleration = panel.acceleration100;
				runningBehaviour.deceleration = panel.deceleration100;
				
				runningBehaviour.maxRunSpeed = panel.maxRunSpeedJump;
				runningBehaviour.accelerationCurve = panel.accelerationCurveRunning;
				runningBehaviour.learningCurve = panel.learningCurveRunning;
				runningBehaviour.decelerationCurve = panel.decelerationCurvePenalty;
				break;

			case GameMaster.GameMode.poleVault:
				if (vaultingBehaviour)
				{
					vaultingBehaviour.vaultPowerMultiplier = panel.vaultPower;
					
					vaultingBehaviour.jumpGravity = panel.vaultGravity;
					
					vaultingBehaviour.bendingCurve = panel.VaultBlendingCurve;
					vaultingBehaviour.startVaultPos = panel.vaultStartPos;
				}
				break;

			case GameMaster.GameMode.javelinThrow:
				if (throwingBehaviour)
				{
					throwingBehaviour.throwPower = panel.throwPowerJavelin;
					throwingBehaviour.decelerateThrowSpeed = panel.decelerateThrowSpeed;
					throwingBehaviour.learningCurve = panel.learningCurveRunning;
				}
				
				runningBehaviour.acceleration = panel.acceleration100;
				runningBehaviour.deceleration = panel.deceleration100;
				
				runningBehaviour.maxRunSpeed = panel.maxRunSpeed100;
				runningBehaviour.accelerationCurve = panel.accelerationCurveRunning;
				runningBehaviour.learningCurve = panel.learningCurveRunning;
				runningBehaviour.decelerationCurve = panel.decelerationCurvePenalty;
				break;

			case GameMaster.GameMode.hammerThrow:
				if (throwingBehaviour)
				{
					throwingBehaviour.throwPower = panel.throwPowerHammer;
					throwingBehaviour.spinsBeforeLock = panel.spinsBeforeLock;

					throwingBehaviour.autoFailTime = panel.hammerAutoFailTime;
					throwingBehaviour.spinAdvanceDistance = panel.hammerDistanceBeforeFail;
					throwingBehaviour.spinFailSpeedThreshold = panel.spinFailSpeedThreshold;
					throwingBehaviour.spinStartSpeedThreshold = panel.spinStartSpeedThreshold;
					throwingBehaviour.minRotationSpeed = panel.minRotationSpeed;
					throwingBehaviour.maxRotationSpeed = panel.maxRotationSpeed;
					throwingBehaviour.rotationIncrement = panel.rotationIncrement;
					throwingBehaviour.rotationDecrement = panel.rotationDecrement;
					throwingBehaviour.rotationToHammerVelocity = panel.rotationToHammerVelocity;
					throwingBehaviour.learningCurve = panel.learningCurveRunning;
				}
				break;
		}

		// Only in debug builds, and only for the human, certain player names multiply the 100m top
		// speed by 3 or by 2. The second name also multiplies the hammer throw power by 5.
		if (Debug.isDebugBuild)
		{
			if (this.Equals(GameMaster.instance.GetHumanPlayer()))
			{
				if (SaveData.Instance.PlayerName.Equals("flash") || SaveData.Instance.PlayerName.Equals("Flash"))
				{
					if (runningBehaviour)
					{
						runningBehaviour.maxRunSpeed = panel.maxRunSpeed100 * 3;
						
					}
				}
				else if (this.Equals(GameMaster.instance.GetHumanPlayer()))
				{
					if (SaveData.Instance.PlayerName.Equals("superman") ||
					    SaveData.Instance.PlayerName.Equals("Superman"))
					{
						if (runningBehaviour)
						{
							runningBehaviour.maxRunSpeed = panel.maxRunSpeed100 * 2;
						}

						if (throwingBehaviour)
						{
							throwingBehaviour.throwPower = panel.throwPowerHammer * 5;
						}
					}
				}
			}
		}
	}

	public void CancelEvent()
	{
		cancelledEvent = true;
	}
	
	public bool IsPlayingRound()
	{
		// True only while the game state is Playing and this runner has not ended its race.
		return GameMaster.CurrentGameState == GameMaster.GameState.Playing && !endedRace;
	}
	
	public bool ReachFinishLine(float xPosition)
	{
		// Strictly past the line: a position exactly on endingLineX does not count.
		return xPosition > GameMaster.GetRaceMaster.endingLineX;
	}

	public Vector2 position
	{
		get { return transform.position; }
	}

	public void EndRound()
	{
		// For the timed events and pole vault, the race master's reported value is stored at the
		// current race round.
		switch (GameMaster.CurrentGameMode)
		{
			case GameMaster.GameMode.sprint100:
			case GameMaster.GameMode.sprint400:
			case GameMaster.GameMode.hurdling110:
			case GameMaster.GameMode.poleVault:
				roundTimes[GameMaster.CurrentRaceRoundNumber] = GameMaster.GetRaceMaster.ReportEndedRace(this);
				endedRace = true;
				break;

			case GameMaster.GameMode.longJump:
				Log.D(onFault);
				// A fault records 0, except on a start fault, where the earlier value is kept.
				int index = Mathf.Clamp(GameMaster.CurrentLongJumpRoundNumber, 0, 4);
				if (onFault)
				{
					if (!GameMaster.isStartFault)
					{
						roundTimes[index] = 0;
					}
				}
				else
				{
					// Distance from x: for example, x = 49 gives (49 - 40) / 1.8 = 5.
					roundTimes[index] = ((transform.position.x - 40) / 1.8f);
				}

				break;
		}
	}

	public void RelocateToStartingLine()
	{
		// In running events after a fault, only x moves to landOffSet, keeping y and z, and the
		// runner idles. Otherwise it returns to startingPosition.
		if (GameMaster.RunningEvent)
		{
			if (GameMaster.GetRaceMaster.faultCount > 0)
			{
				transform.position = new Vector3(runningBehaviour.landOffSet.position.x, transform.position.y,
					transform.position.z);
				zombieAnimator.Idle();
			}
			else
			{
				transform.position = startingPosition;
			}
		}
		else
		{
			transform.position = startingPosition;
		}
		
	}

	void EndRace()
	{
	}

	public bool isGrounded
	{
		get
		{
			// Only the hurdles and long jump modes track leaving the ground; every other mode
			// reports grounded.
			switch (GameMaster.CurrentGameMode)
			{
				case GameMaster.GameMode.hurdling110:
				case GameMaster.GameMode.longJump:
					return jumpingBehaviour.grounded;

				default:
					return true;
			}
		}
	}

	public bool ChargeJump()
	{
		return GameMaster.CurrentGameMode == GameMaster.GameMode.longJump && currentJumpStage == JumpStage.Jump;
	}
	
	public void Fault()
	{
		onFault = true;
	}
	
	/// <summary>
	/// Re-links components whenever the Inspector validates this object.
	/// </summary>
	private void OnValidate()
	{
		runningBehaviour = GetComponent<ZombieRun>();
		jumpingBehaviour = GetComponent<ZombieJump>();
		vaultingBehaviour = GetComponent<ZombieVault>();
		zombieAnimator = GetComponentInChildren<ZombieSkeletonAnimator>();
		fxManager = GetComponentInChildren<FxManagment>();
	}

	/// <summary>
	/// Timed events keep the lowest value and distance events the highest. Example: times {12.1,
	/// 11.8} give 11.8; distances {5, 6.2} give 6.2.
	/// </summary>
	public float GetBestTime()
	{
		if (!GameMaster.IsDistanceGame())
		{
			return Mathf.Min(roundTimes);
		}
		else
		{
			return Mathf.Max(roundTimes);
		}
	}

	public void fail()
	{
	}

	public void setEndPosition(int pos)
	{
		currentRoundPosition = pos;
	}

	public int getEndPosition()
	{
		return currentRoundPosition;
	}
}
