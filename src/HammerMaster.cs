using UnityEngine;

/// <summary>
/// Hammer controller: this game has no hammer event, only the slow motion MasterConfiguration sets.
/// </summary>
public class HammerMaster : MonoBehaviour
{
    public float slowMotionTimeScale;
}
