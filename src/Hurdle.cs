using UnityEngine;

/// <summary>
/// A hurdle of one lane (senda). A runner of that lane that reaches it on the ground knocks it over
/// and is slowed down.
/// </summary>
public class Hurdle : MonoBehaviour
{
    public int senda;
    public float poss;
    public bool knocked;

    BoxCollider2D box;

    void Awake()
    {
        box = GetComponent<BoxCollider2D>();
    }

    public void Reset()
    {
        knocked = false;
    }

    void Update()
    {
        if (knocked || !GameMaster.isPlaying)
            return;

        foreach (ZombieState runner in GameMaster.instance.GetPlayers())
        {
            if (runner.mySenda == senda && runner.isGrounded &&
                Mathf.Abs(runner.position.x - transform.position.x) < box.size.x / 2)
            {
                knocked = true;
                if (runner.AIControlled)
                    runner.zombieAI.HurdleHit();
                else
                    runner.runningBehaviour.currentRunSpeed *= runner.jumpingBehaviour.penalizacionPorGolpe;
            }
        }
    }
}
