/*
 * Holds per-zombie tuning values set in the Inspector, and turns a passed-in value into
 * minPressTime. It does this by dividing that value by the ratio for one of the three running
 * events; with debugMode set it uses debugRatio instead.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[Serializable]
public class AIControlPanel : MonoBehaviour
{

	[HideInInspector]
	public float minPressTime;

	[HideInInspector]
	public float maxPressTime;

	public ZombieState.ZombieNames AIName;

	public float avrToRun;

	public float chanceToJump;

	public float minStamina;

	public float chargeStamina;

	public float zombieRatio100;

	public float zombieRatio110;

	public float zombieRatio400;

	public float debugRatio;

	public float startFullRunning400;
	public bool debugMode;

	DisciplineTimes discTimes;

	/// <summary>
	/// Returns the ratio for the current game mode; any mode other than the 100m, 110m hurdles and
	/// 400m events yields -1.
	/// </summary>
	public float GetRatio()
	{
		switch (GameMaster.CurrentGameMode)
		{
			case GameMaster.GameMode.sprint100:
				return zombieRatio100;

			case GameMaster.GameMode.hurdling110:
				return zombieRatio110;

			case GameMaster.GameMode.sprint400:
				return zombieRatio400;

			default:
				return -1;
		}
	}

	/// <summary>
	/// Example: r = 2 and zombieRatio100 = 4 give minPressTime 0.5. With debugMode set, r is
	/// ignored. The 110 and 400 variants below work the same way.
	/// </summary>
	public void LoadRatio100(float r)
	{
		if (debugMode)
			minPressTime = debugRatio;
		else
			minPressTime = r / zombieRatio100;
	}

	public void LoadRatio110(float r)
	{
		if (debugMode)
			minPressTime = debugRatio;
		else
			minPressTime = r / zombieRatio110;
	}

	public void LoadRatio400(float r)
	{
		if (debugMode)
			minPressTime = debugRatio;
		else
			minPressTime = r / zombieRatio400;
	}
}
