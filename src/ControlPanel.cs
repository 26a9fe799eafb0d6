/*
 * Holds no logic: its public fields and their starting values are the tuning for each event,
 * grouped as training use, running, 110 m hurdles, 400 m, long jump, pole vault and throws.
 */
using UnityEngine;

/// <summary>
/// Tuning of every event, copied into the athlete's behaviours at each reset by ZombieState.
/// Speeds are in metres a second; the long jump's world has 1.8 units to the metre.
/// </summary>
public class ControlPanel : MonoBehaviour
{
	// Training
	public float consumeRunningRatio = 1f;
	/// <summary>
	/// Each event has its own training consumption ratio, and all of them start at 1.
	/// </summary>
	public float consumeHammeRatio = 1f;
	public float consumeJavelinRatio = 1f;
	public float consumeVaultRatio = 1f;
	public float consumeJumpRatio = 1f;

	// Running
	public AnimationCurve accelerationCurveRunning = AnimationCurve.Linear(0f, 1f, 1f, 0.3f);
	/// <summary>
	/// Constant at 1 over the whole range from 0 to 1.
	/// </summary>
	public AnimationCurve learningCurveRunning = AnimationCurve.Constant(0f, 1f, 1f);
	/// <summary>
	/// Rises linearly from 0.5 at 0 to 1 at 1.
	/// </summary>
	public AnimationCurve decelerationCurvePenalty = AnimationCurve.Linear(0f, 0.5f, 1f, 1f);

	public float acceleration100 = 0.6f;
	public float deceleration100 = 2.5f;
	/// <summary>
	/// Top running speed for the 100 m, in metres a second.
	/// </summary>
	public float maxRunSpeed100 = 11f;

	// 110 m hurdles
	public float acceleration110 = 0.6f;
	public float deceleration110 = 2.5f;
	public float maxRunSpeed110 = 10f;
	public float decelerationDuringJumpInHurdles = 1.5f;
	public AnimationCurve decelerationCurveDuringJumpInHurdles = AnimationCurve.Constant(0f, 1f, 1f);
	public float jumpPower110 = 6f;
	public float gravity110 = 20f;
	public float hurdleJumpDifficulty = 1f;
	public float penalizacionPorGolpe110 = 0.5f;

	// 400 m
	public float acceleration400 = 0.5f;
	public float deceleration400 = 1.5f;
	public float maxRunSpeed400 = 9f;
	public AnimationCurve staminaCurveBar = AnimationCurve.Linear(0f, 0f, 1f, 1f);
	/// <summary>
	/// Built from plain keyframes: 0.2 at 0, rising to 1 at 0.5, and staying at 1 up to 1.
	/// </summary>
	public AnimationCurve staminaCurvePenalty = new AnimationCurve(new Keyframe(0f, 0.2f), new Keyframe(0.5f, 1f), new Keyframe(1f, 1f));
	public AnimationCurve staminaRegenerationCurveBar = AnimationCurve.Constant(0f, 1f, 1f);
	public float staminaRegen = 0.25f;
	public float staminaConsume = 0.02f;

	// Long jump
	public float maxRunSpeedJump = 10f;
	public float jumpPowerLong = 18f;
	public AnimationCurve jumpPowerCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
	public float gravityJump = 20f;
	public float jumpChargeBuildupRate = 1.5f;
	public AnimationCurve jumpAngleCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
	/// <summary>
	/// Lower and upper bounds of the long jump angle, 10 and 40.
	/// </summary>
	public float minLongJumpAngle = 10f;
	public float maxLongJumpAngle = 40f;

	// Pole vault
	public float vaultPower = 1.2f;
	public float vaultGravity = 15f;
	public AnimationCurve VaultBlendingCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
	public float vaultStartPos = 26f;

	// Throws
	public float throwPowerJavelin = 1f;
	public float decelerateThrowSpeed = 1f;
	public float throwPowerHammer = 1f;
	/// <summary>
	/// A whole number of spins, 3 by default, unlike the float values around it.
	/// </summary>
	public int spinsBeforeLock = 3;
	public float hammerAutoFailTime = 10f;
	public float hammerDistanceBeforeFail = 2f;
	/// <summary>
	/// The fail threshold, 0.2, starts below the start threshold, 0.5.
	/// </summary>
	public float spinFailSpeedThreshold = 0.2f;
	public float spinStartSpeedThreshold = 0.5f;
	public float minRotationSpeed = 1f;
	public float maxRotationSpeed = 10f;
	public float rotationIncrement = 1f;
	public float rotationDecrement = 1f;
	public float rotationToHammerVelocity = 1f;
}
