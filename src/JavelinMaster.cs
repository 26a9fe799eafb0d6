using UnityEngine;

/// <summary>
/// Javelin controller: this game has no javelin event, only the slow motion MasterConfiguration sets.
/// </summary>
public class JavelinMaster : MonoBehaviour
{
    public float slowMotionTimeScale;
}
