using UnityEngine;

/// <summary>
/// The athlete's jumps. Hurdles: Jump() leaves the ground with jumpPower and gravity brings the
/// athlete back. Long jump, in the Jump stage: holding the action button builds the angle in slow
/// motion, and letting it go takes off with the run-up speed and power at that angle.
/// </summary>
public class ZombieJump : MonoBehaviour
{
	public bool grounded = true;

	public float jumpPower;
	public AnimationCurve jumpPowerCurve;
	public float gravity;

	public float hurdleJumpDifficulty;
	public float penalizacionPorGolpe;

	public float jumpAngleBuildupRate;
	public AnimationCurve jumpAngleCurve;
	public float minJumpAngle;
	public float maxJumpAngle;

	public float longestJump;

	float verticalSpeed;
	float angleCharge;
	bool charging;
	ZombieState state;

	void Awake()
	{
		state = GetComponent<ZombieState>();
	}

	public void Reset()
	{
		grounded = true;
		verticalSpeed = 0f;
		angleCharge = 0f;
		charging = false;
	}

	public void Jump()
	{
		if (grounded)
		{
			grounded = false;
			verticalSpeed = jumpPower;
		}
	}

	public void FailLongJump()
	{
		charging = false;
		GameMaster.targetTimeScale = 1f;
	}

	void Update()
	{
		if (GameMaster.CurrentGameState != GameMaster.GameState.Playing)
			return;

		if (grounded && state.ChargeJump())
		{
			if (GameMaster.GetMiddleInput)
			{
				charging = true;
				angleCharge = Mathf.Min(1f, angleCharge + jumpAngleBuildupRate * Time.deltaTime);
				GameMaster.targetTimeScale = GameMaster.instance.longJumpMaster.slowMotionTimeScale;
			}
			else if (charging)
			{
				TakeOff();
			}
		}

		if (!grounded)
		{
			Fly();
		}
	}

	void TakeOff()
	{
		ZombieRun run = state.runningBehaviour;
		float angle = Mathf.Lerp(minJumpAngle, maxJumpAngle, jumpAngleCurve.Evaluate(angleCharge)) * Mathf.Deg2Rad;
		float launch = jumpPower * jumpPowerCurve.Evaluate(run.currentRunSpeed / run.maxRunSpeed);

		charging = false;
		grounded = false;
		verticalSpeed = launch * Mathf.Sin(angle);
		run.currentRunSpeed = launch * Mathf.Cos(angle);
		run.currentMode = ZombieRun.RunMode.Locked;
		GameMaster.targetTimeScale = 1f;
	}

	void Fly()
	{
		verticalSpeed -= gravity * Time.deltaTime;
		Vector3 position = transform.position;
		position.y += verticalSpeed * Time.deltaTime;

		if (position.y <= state.startingPosition.y)
		{
			position.y = state.startingPosition.y;
			grounded = true;
			verticalSpeed = 0f;
			if (GameMaster.CurrentGameMode == GameMaster.GameMode.longJump)
			{
				state.runningBehaviour.currentMode = ZombieRun.RunMode.Normal;
				longestJump = Mathf.Max(longestJump,
					(position.x - GameMaster.instance.longJumpMaster.legalJumpDistance) / 1.8f);
			}
		}

		transform.position = position;
	}
}
