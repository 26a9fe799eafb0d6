/*
 * On start, fills in profile data, then gives the attached skeleton animator the skeleton of the
 * zombie saved as current.
 */
using static ZombieState;

using UnityEngine;

public class ChangeZombiePlayerSkin : MonoBehaviour
{
	public ZombieNames currentName;
	public ZombieSkeletonAnimator zombieAnimator;
	// Use this for initialization
	void Start ()
	{
		zombieAnimator = this.GetComponent<ZombieSkeletonAnimator>();


		ProfileData.Initialize ();
		ProfileData.SetInitialAttrValues ();
		ProfileData.SetDisciplinePerformances ();
		this.currentName = SaveData.Instance.CurrentZombiePlayer;
		// The saved zombie name selects the skeleton from the shared skeleton list.
		zombieAnimator.ChangeZombie (SkeletonListMaster.Instance.getSkeletonByName (currentName));



	}
}
