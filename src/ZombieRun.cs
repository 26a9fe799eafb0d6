using UnityEngine;

/// <summary>
/// Moves the athlete along its lane at currentRunSpeed. The human gains speed by tapping the run
/// buttons in turn and loses it without taps; the rivals' speed is set by ZombieAI. In the 400 m a
/// tap spends stamina, which comes back with time, and low stamina gains less from a tap.
/// </summary>
public class ZombieRun : MonoBehaviour
{
	public enum RunMode
	{
		Normal,
		Stop,
		Locked
	}

	public float currentRunSpeed;
	public RunMode currentMode;

	public float maxRunSpeed = 9f;
	public float acceleration = 0.6f;
	public float deceleration = 2.5f;

	public AnimationCurve accelerationCurve = AnimationCurve.Linear(0f, 1f, 1f, 0.3f);
	public AnimationCurve learningCurve = AnimationCurve.Constant(0f, 1f, 1f);
	public AnimationCurve decelerationCurve = AnimationCurve.Linear(0f, 0.5f, 1f, 1f);

	public float decelerationDuringJumpInHurdles;
	public AnimationCurve decelerationCurveDuringJumpInHurdles;

	public AnimationCurve staminaCurveBar;
	public AnimationCurve staminaCurvePenalty;
	public AnimationCurve staminaRegenerationCurveBar;
	public float staminaRegeneration;
	public float staminaConsume;

	public Transform landOffSet;

	float stamina = 1f;
	ZombieState.ExpectedInput expectedInput;
	ZombieState state;

	public float StaminaRatio
	{
		get { return staminaCurveBar.Evaluate(stamina); }
	}

	void Awake()
	{
		state = GetComponent<ZombieState>();
	}

	public void Reset()
	{
		currentRunSpeed = 0f;
		stamina = 1f;
		expectedInput = ZombieState.ExpectedInput.None;
	}

	/// <summary>
	/// A tap of a run button. Only the button expected next (either one at first) gains speed, and
	/// only while the athlete runs normally.
	/// </summary>
	public void Tap(ZombieState.ExpectedInput input)
	{
		if (currentMode != RunMode.Normal || (expectedInput != ZombieState.ExpectedInput.None && input != expectedInput))
			return;

		expectedInput = input == ZombieState.ExpectedInput.Left
			? ZombieState.ExpectedInput.Right
			: ZombieState.ExpectedInput.Left;

		float gain = acceleration * accelerationCurve.Evaluate(currentRunSpeed / maxRunSpeed);
		if (GameMaster.CurrentGameMode == GameMaster.GameMode.sprint400)
		{
			gain *= staminaCurvePenalty.Evaluate(stamina);
			stamina = Mathf.Max(0f, stamina - staminaConsume);
		}

		currentRunSpeed = Mathf.Min(maxRunSpeed, currentRunSpeed + gain);
	}

	public void DecelerateRaceEnd(float rate)
	{
		currentRunSpeed = Mathf.MoveTowards(currentRunSpeed, 0f, deceleration * rate * Time.deltaTime);
	}

	void Update()
	{
		// While ZombieVault swings or flies the athlete, it alone moves it.
		if (GameMaster.CurrentGameState != GameMaster.GameState.Playing ||
		    state.currentVaultStage == ZombieState.VaultStage.Vault ||
		    state.currentVaultStage == ZombieState.VaultStage.Air)
			return;

		if (currentMode == RunMode.Stop)
		{
			DecelerateRaceEnd(4f);
		}
		else if (currentMode == RunMode.Normal)
		{
			if (state.endedRace)
			{
				DecelerateRaceEnd(1f);
			}
			else if (!state.AIControlled)
			{
				float ratio = currentRunSpeed / maxRunSpeed;
				float slowing = deceleration * decelerationCurve.Evaluate(ratio);
				if (GameMaster.CurrentGameMode == GameMaster.GameMode.hurdling110 && !state.isGrounded)
					slowing += decelerationDuringJumpInHurdles * decelerationCurveDuringJumpInHurdles.Evaluate(ratio);
				currentRunSpeed = Mathf.Max(0f, currentRunSpeed - slowing * Time.deltaTime);
			}
		}

		if (GameMaster.CurrentGameMode == GameMaster.GameMode.sprint400)
		{
			stamina = Mathf.Min(1f, stamina + staminaRegeneration * staminaRegenerationCurveBar.Evaluate(stamina) * Time.deltaTime);
		}

		transform.position += Vector3.right * (currentRunSpeed * Time.deltaTime);

		if (GameMaster.RunningEvent && !state.endedRace && state.ReachFinishLine(transform.position.x))
		{
			state.EndRound();
		}
	}
}
