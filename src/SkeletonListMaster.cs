using System;
using UnityEngine;

/// <summary>
/// One skeleton per zombie. The skeleton art is not in this project: each is a blank placeholder
/// named after its zombie.
/// </summary>
public class SkeletonListMaster
{
	public static readonly SkeletonListMaster Instance = new SkeletonListMaster();

	readonly Sprite[] skeletons;

	SkeletonListMaster()
	{
		string[] names = Enum.GetNames(typeof(ZombieState.ZombieNames));
		skeletons = new Sprite[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			skeletons[i] = new Sprite { name = names[i] };
		}
	}

	public Sprite getSkeletonByName(ZombieState.ZombieNames zombie)
	{
		return skeletons[(int)zombie];
	}
}
