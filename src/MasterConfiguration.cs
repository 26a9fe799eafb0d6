/*
 * Holds the slow-motion time scales for the four field events, editable in the inspector.
 * UpdateValues copies each value onto the matching event master reached through the scene's
 * GameMaster.
 */
using UnityEngine;

public class MasterConfiguration : MonoBehaviour
{
    public float slowMotionScaleJump = 0.3f;
    public float slowMotionScalePole = 0.5f;
    public float slowMotionScaleJavelin = 0.5f;
    public float slowMotionScaleHammer = 0.5f;

    public void UpdateValues()
    {
        GameMaster gm = FindObjectOfType<GameMaster>();
        gm.longJumpMaster.slowMotionTimeScale = this.slowMotionScaleJump;
        gm.poleVaultMaster.slowMotionTimeScale = this.slowMotionScalePole;
        gm.javelinMaster.slowMotionTimeScale = this.slowMotionScaleJavelin;
        gm.hammerMaster.slowMotionTimeScale = this.slowMotionScaleHammer;
    }
}
