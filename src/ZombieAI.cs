/*
 * Drives an AI-controlled runner's speed. InitTImes sets a base speed from saved discipline
 * speeds, a floor and random curves. Update first eases speed from 0 toward lerpEnd over two
 * seconds, then every secondsToCheckInRunning picks a new target: faster when the human is ahead
 * or level, otherwise faster but capped at the human's top speed. In the hurdles event it also
 * walks its lane's hurdles in position order and jumps with probability hurdleJumpChance.
 * HurdleHit cuts speed and holds it until the next target is chosen.
 */
using System;
using static RaceRounds;
using UnityEngine;
using Random = UnityEngine.Random;

public class ZombieAI : MonoBehaviour
{
	
	[HideInInspector]
	public ZombieState zombieState;
	public int zombieAINumber;

	public SimPlayer mySimPlayer;
	private int lastSeed;

	[HideInInspector]
	public int hurdleIndex;

	[HideInInspector]
	public Hurdle[] myVallas;

	[HideInInspector]
	private float hurdleWidth;

	[HideInInspector]
	public float hurdleJumpChance = 0.85f;

	[HideInInspector]
	public float minStamina;

	[HideInInspector]
	public float chargeStamina;

	[HideInInspector]
	public float startFullRunning400;

	[HideInInspector]
	public bool keepRunning;

	[HideInInspector]
	public float avrIA;

	public ZombieRun human;

	public float simulatedTime;

	public bool runningPowered;

	private float speedAVG;
	private float acumFaceDurationIA;
	private float faceDuration;

	private bool hurdleHit;

	private float lerpInit;
	private float lerpEnd;
	private float lerpTime;
	
	void Start()
	{
		zombieState = GetComponent<ZombieState>();
		human = GameMaster.instance.GetHumanPlayer().runningBehaviour;
		// Each zombie starts its own seed, so jump rolls differ between zombies.
		lastSeed = Random.Range(0, 50000);
		SetVallas();
	}

	public void LoadIA()
	{
	}

	public void LoadValues()
	{
	}
	
	public void InitTImes()
	{
		// The floor is clamped to at least 0 before it is compared with the saved speeds.
		float floor = Mathf.Max(0, IAmanager.Instance.disciplinesFloor[(int)GameMaster.CurrentGameMode]);
		DisciplineTimes disc = SaveData.Instance.GetDisciplineTimes(GameMaster.instance.currentGameMode);
		float avgSpeed = disc.getAverageSpeed();
		float lastAvgSpeed = disc.getAverageSpeedLastFive();
		float lastRunSpeed = disc.getLastSpeed();

		acumFaceDurationIA = 0f;
		lerpInit = 0f;

		// lerpEnd ignores the last run while speedAVG includes it. Example: floor 5, average 7,
		// last-five 8, last run 9 gives lerpEnd 8 and speedAVG 9, before curve scaling.
		lerpEnd = Mathf.Max(floor, avgSpeed, lastAvgSpeed);
		speedAVG = Mathf.Max(floor, avgSpeed, lastAvgSpeed, lastRunSpeed);
		
		int round = GameMaster.instance.GetHumanPlayer().currentRound;
		float random = UnityEngine.Random.Range(0f, 1f);
		// The curve is picked by the human's current round and sampled at a random point in [0,1].
		speedAVG *= IAmanager.Instance.IARunningTopSpeed[round].Evaluate(random);
		if(GameMaster.CurrentGameMode == GameMaster.GameMode.sprint400 && round == 3)
			speedAVG *= 0.95f;

		faceDuration = 2f;
	}

	public void InitTImes(float avgSpeed, float avgSpeedLast5Times, float avgLastRun, float speedFloor)
	{
		acumFaceDurationIA = 0f;
		lerpInit = 0f;

		lerpEnd = Mathf.Max(speedFloor, avgSpeed, avgSpeedLast5Times);
		speedAVG = Mathf.Max(speedFloor, avgSpeed, avgSpeedLast5Times, avgLastRun);
		
		int round = GameMaster.instance.GetHumanPlayer().currentRound;
		float random = UnityEngine.Random.Range(0f, 1f);
		speedAVG *= IAmanager.Instance.IARunningTopSpeed[round].Evaluate(random);
		if(GameMaster.CurrentGameMode == GameMaster.GameMode.sprint400 && round == 3)
			speedAVG *= 0.95f;
		
		// This overload also scales round 3 by EvaluateFinal; the parameterless one does not.
		if (round == 3)
		{
			speedAVG *= IAmanager.Instance.EvaluateFinal();
		}

		faceDuration = 2f;
	}
	
	public void SetVallas()
	{
		if(GameMaster.CurrentGameMode == GameMaster.GameMode.hurdling110)
		{
			switch (zombieState.mySenda)
			{
				case 0:
					myVallas = GameMaster.instance.GetComponent<RaceMaster>().vallasSenda0;
					break;

				case 1:
					myVallas = GameMaster.instance.GetComponent<RaceMaster>().vallasSenda1;
					break;

				case 2:
					myVallas = GameMaster.instance.GetComponent<RaceMaster>().vallasSenda2;
					break;

				case 3:
					myVallas = GameMaster.instance.GetComponent<RaceMaster>().vallasSenda3;
					break;
			}

			// Sorting by poss lets hurdleIndex step through the hurdles in track order.
			Array.Sort(myVallas, (Hurdle valla1, Hurdle valla2) => valla1.poss.CompareTo(valla2.poss));
			
			// The first hurdle's collider width sets the detection distance used in Update.
			hurdleWidth = myVallas[0].GetComponent<BoxCollider2D>().size.x;
		}
	}
	
	
	/// <summary>
	/// Restores this zombie's saved generator state, draws one value and stores the new state, so
	/// each zombie follows its own repeatable sequence.
	/// </summary>
	private float GetMyRandom()
	{
		Random.seed = lastSeed;
		float val = Random.value;
		lastSeed = Random.seed;
		return val;
	}

	// true jump, false run
	public bool TryHurdleJump()
	{
		return GetMyRandom() < hurdleJumpChance;
	}

	private void Update()
	{
		if (GameMaster.CurrentGameMode == GameMaster.GameMode.hurdling110)
		{
			if (hurdleIndex < myVallas.Length)
			{
				if (Vector3.Distance(myVallas[hurdleIndex].transform.position, transform.position) <
				    hurdleWidth * 5)
				{
					// The index advances before the roll, so each hurdle is rolled for only once.
					hurdleIndex++;
					if(TryHurdleJump())
						zombieState.jumpingBehaviour.Jump();
				}
			}
		}
		if (zombieState.AIControlled && zombieState.IsPlayingRound() && GameMaster.isPlaying && !zombieState.cancelledEvent && !GameMaster.isPaused)
		{
			acumFaceDurationIA += Time.deltaTime;

			// Ramp phase: speed follows the lerp unless a hurdle hit froze it. HurdleHit resets
			// the timer, so a freeze lasts a full faceDuration.
			if (acumFaceDurationIA < faceDuration)
			{
				if(!hurdleHit)
				{
					float ratio = acumFaceDurationIA / faceDuration;
					zombieState.runningBehaviour.currentRunSpeed = Mathf.Lerp(lerpInit, lerpEnd, ratio);
				}
				
			}

			else
			{
				hurdleHit = false;
				
				acumFaceDurationIA = 0f;
				// After the first two-second ramp, later targets are chosen every
				// secondsToCheckInRunning.
				faceDuration = IAmanager.Instance.secondsToCheckInRunning;
				
				float somerand = UnityEngine.Random.Range(0f, 1f);
				float targetSpeed = 0f;
				
				//if humansPosition >= mypos
				bool humanWinning = human.gameObject.transform.position.x >= this.gameObject.transform.position.x;
				if (humanWinning)
				{
					targetSpeed = speedAVG * (1 + IAmanager.Instance.IARunningSpeedLosing.Evaluate(somerand));
				}
				else
				{
					targetSpeed = speedAVG * (1 + IAmanager.Instance.IARunningSpeedWinning.Evaluate(somerand));
					
					targetSpeed = Mathf.Min(targetSpeed, human.maxRunSpeed);
				}
				// The next ramp starts from the current speed, so speed has no sudden step.
				lerpInit = zombieState.runningBehaviour.currentRunSpeed;
				lerpEnd = targetSpeed;
			}
		}
	}

	public void HurdleHit()
	{
		hurdleHit = true;
		acumFaceDurationIA = 0f;
		
		zombieState.runningBehaviour.currentRunSpeed *= IAmanager.Instance.hurdlePenalization;
	}
}
