using UnityEngine;

/// <summary>
/// Plays the athlete's named animations on its zombie skeleton; it records which skeleton it wears
/// and which animation it plays.
/// </summary>
public class ZombieSkeletonAnimator : MonoBehaviour
{
	public Sprite skeleton;
	public string currentAnimation = "Idle";
	public bool terminoCarrera;

	public void ChangeZombie(Sprite newSkeleton)
	{
		skeleton = newSkeleton;
	}

	public void MoveToFeet()
	{
		transform.localPosition = Vector3.zero;
	}

	public void Reset()
	{
		terminoCarrera = false;
		Idle();
	}

	public void Idle() { Play("Idle"); }
	public void EndRace() { Play("EndRace"); }
	public void FailLongJump() { Play("FailLongJump"); }
	public void FailVault() { Play("FailVault"); }
	public void LiftPole() { Play("LiftPole"); }
	public void StartVault() { Play("StartVault"); }
	public void Vault() { Play("Vault"); }
	public void WonPole() { Play("WonPole"); }
	public void LostPole() { Play("LostPole"); }

	void Play(string animation)
	{
		currentAnimation = animation;
	}
}
