/*
 * Runs the pole vault as a stage machine stored in ZombieState.currentVaultStage, advanced each
 * frame only while pole vault is being played. Passing startVaultPos locks running and starts the
 * charge. Holding the middle input or S fills power along vaultPowerCurve. Passing startJumpPos
 * after charging began swings the body around an anchor one pole reach ahead. At the end of the
 * swing, run speed and power set a launch velocity and gravity pulls it down. On landing, the
 * onFault flag, which HitBar may set, picks the win or loss animation.
 */
using UnityEngine;

public class ZombieVault : MonoBehaviour
{
	public float startVaultPos;
	public AnimationCurve vaultPowerCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
	public float poleLength = 4.5f;
	public float characterPoleGrabHeight = 1f;
	public AnimationCurve bendingCurve;
	public float jumpGravity;
	public Vector2 jumpDirection = new Vector2(1f, 2f);
	public float vaultDuration = 0.8f;
	public float vaultPowerDuration = 0.6f;
	public float runToJumpMultiplier = 1f;
	public float highestVault;
	public PoleBehaviour poleBehaviour;
	public float startJumpPos = 31f;

	private float floorLevel;
	private Vector2 airVelocity;
	public float vaultPowerMultiplier = 1.0f;

	private float vaultProgress;
	private float vaultPowerProgress;
	private float vaultPower;

	private float runSpeedAtVault;

	private float startAngle;
	private float endAngle;

	private Vector2 vaultAnchor;

	ZombieState myState;
	Rigidbody2D physics;

	private bool startedvault;
	public float PowerRatio{ get{ return vaultPower; } }

	void Awake()
	{
		myState = GetComponent<ZombieState>();
		poleBehaviour = FindObjectOfType<PoleBehaviour>();
		physics = GetComponent<Rigidbody2D>();
	}

	/// <summary>
	/// Returns to the Run stage and shows the pole only in pole vault mode, hiding it otherwise.
	/// The pole then follows the grab target again.
	/// </summary>
	public void Reset()
	{
		startedvault = false;

		myState.currentVaultStage = ZombieState.VaultStage.Run;
		if (GameMaster.CurrentGameMode== GameMaster.GameMode.poleVault)
			poleBehaviour.Show();
		else
			poleBehaviour.Hide();
		poleBehaviour.Reset();
		poleBehaviour.followGrabTarget = true;
		poleBehaviour.useOffhand = true;
		myState.zombieAnimator.LiftPole();
	}

	void Update()
	{
		if (GameMaster.CheckModeStatus(GameMaster.GameMode.poleVault, GameMaster.GameState.Playing))
		{
			switch (myState.currentVaultStage)
			{
				case ZombieState.VaultStage.Run:

					// Passing startVaultPos moves the runner from Run to Start, through
					// StartVault.
					if (transform.position.x > startVaultPos)
					{
						StartVault();
					}

					break;

				case ZombieState.VaultStage.Start:

					if (GameMaster.GetMiddleInput || Input.GetKey(KeyCode.S))
					{
						startedvault = true;

						// Holding fills the power over vaultPowerDuration; reaching 1 and then
						// releasing counts as a fault.
						vaultPowerProgress = Mathf.MoveTowards(vaultPowerProgress, 1, Time.deltaTime / vaultPowerDuration);

						vaultPower = vaultPowerCurve.Evaluate(vaultPowerProgress);
						Log.D(vaultPowerProgress.ToString());
					}
					else if (vaultPowerProgress == 1f)
					{
						myState.runningBehaviour.currentMode = ZombieRun.RunMode.Normal;
						myState.zombieAnimator.FailVault();
						myState.Fault();
						myState.currentVaultStage = ZombieState.VaultStage.Fail;
					}

					// The jump starts only after startJumpPos and only if charging began. A runner
					// who never pressed stays in Start.
					if (transform.position.x > startJumpPos && startedvault)
					{
						myState.runningBehaviour.currentMode = ZombieRun.RunMode.Normal;
						// Horizontal reach of a pole leaning from grab height to the floor.
						// Example: length 4.5 and grab height 1 give sqrt(19.25), about 4.39.
						float poleFloorOffset = Mathf.Sqrt((poleLength * poleLength) -
															(characterPoleGrabHeight * characterPoleGrabHeight));

						vaultAnchor = physics.position + new Vector2(poleFloorOffset, 0.0f);

						Vector2 pointAtGrab = (Vector2.right * poleFloorOffset) -
												(Vector2.up * characterPoleGrabHeight);

						// With a reach of about 4.39 and a drop of 1, the start angle is about
						// -12.8 degrees. The swing then runs to -90, pole vertical.
						startAngle = Mathf.Atan2(
							pointAtGrab.y,
							pointAtGrab.x) * Mathf.Rad2Deg;

						endAngle = -90.0f;

						runSpeedAtVault = myState.runningBehaviour.currentRunSpeed;

						myState.zombieAnimator.Vault();
						myState.currentVaultStage = ZombieState.VaultStage.Vault;
					}

					break;

				case ZombieState.VaultStage.Vault:

					vaultProgress = Mathf.MoveTowards(vaultProgress, 1, Time.deltaTime / vaultDuration);

					float angle = Mathf.Lerp(startAngle, endAngle, vaultProgress);

					// The body sits on the pole's far end, offset down by the grab height. At -90
					// the pole points straight down from the anchor in this formula, so the body
					// ends up pole length minus grab height (3.5) above the anchor.
					physics.MovePosition(vaultAnchor -
										 (Vector2)
						(Quaternion.Euler(0f, 0f, angle) * Vector3.right * poleLength) -
										 (Vector2.up * characterPoleGrabHeight));

					// Length is left unchanged near the start of the swing. Both setters take the
					// swing fraction, 0 at horizontal and 1 at -90.
					if (angle < -0.5f)
					{
						poleBehaviour.SetLength(angle / -90.0f);
					}

					poleBehaviour.SetRotation(angle / -90.0f);

					if (vaultProgress == 1)
					{
						// Example: run speed 8, both multipliers 1 and power 0.5 give a speed of 4
						// along the normalized (1, 2) direction.
						airVelocity = jumpDirection.normalized *
										(runSpeedAtVault * runToJumpMultiplier * vaultPower * vaultPowerMultiplier);

						poleBehaviour.followGrabTarget = false;
						myState.currentVaultStage = ZombieState.VaultStage.Air;
					}

					break;

				case ZombieState.VaultStage.Air:

					airVelocity.y -= jumpGravity * Time.deltaTime;

					Vector2 targetPos = physics.position;
					Vector2 airTravel = airVelocity * Time.deltaTime;

					// When this step would pass the floor, the horizontal step is scaled by the
					// share of the drop that reaches it. Example: y 1, floor 0, step (0.4, -2)
					// gives multiplier 0.5, so x moves 0.2.
					if (targetPos.y + airTravel.y < floorLevel)
					{
						float multiplier = (floorLevel - targetPos.y) / airTravel.y;
						targetPos.x += airTravel.x * multiplier;
						targetPos.y = floorLevel;
						if (!myState.onFault)
							myState.zombieAnimator.WonPole();
						else
							myState.zombieAnimator.LostPole();

						myState.currentVaultStage = ZombieState.VaultStage.Land;
					}
					else
					{
						targetPos.x += airTravel.x;
						targetPos.y += airTravel.y;
					}

					physics.MovePosition(targetPos);

					break;
			}
		}
	}

	/// <summary>
	/// Bar contact counts as a fault only while airborne.
	/// </summary>
	public void HitBar()
	{
		if (myState.currentVaultStage == ZombieState.VaultStage.Air)
		{
			myState.Fault();
		}
	}

	private void StartVault()
	{
		myState.zombieAnimator.StartVault();
		// Speed is raised to at least 2 before running is locked for the vault.
		myState.runningBehaviour.currentRunSpeed = Mathf.Max(2.0f, myState.runningBehaviour.currentRunSpeed);
		myState.runningBehaviour.currentMode = ZombieRun.RunMode.Locked;
		myState.currentVaultStage = ZombieState.VaultStage.Start;

		// The height at the start of the vault becomes the landing floor for the Air stage.
		floorLevel = physics.position.y;

		vaultProgress = 0.0f;
		vaultPowerProgress = 0.0f;
		vaultPower = 0.0f;
	}
}
