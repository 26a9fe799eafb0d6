using UnityEngine;

/// <summary>
/// Throwing values for the javelin and the hammer, set from the ControlPanel; this game has no throw
/// event, so only the best throw is kept.
/// </summary>
public class ZombieThrow : MonoBehaviour
{
	public float throwPower;
	public float decelerateThrowSpeed;
	public AnimationCurve learningCurve;
	public int spinsBeforeLock;
	public float autoFailTime;
	public float spinAdvanceDistance;
	public float spinFailSpeedThreshold;
	public float spinStartSpeedThreshold;
	public float minRotationSpeed;
	public float maxRotationSpeed;
	public float rotationIncrement;
	public float rotationDecrement;
	public float rotationToHammerVelocity;
	public float longestThrow;

	public void Reset()
	{
		longestThrow = 0f;
	}
}
