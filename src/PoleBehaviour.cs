using UnityEngine;

/// <summary>
/// The vaulter's pole: shown in the pole vault only, bent and turned by ZombieVault during the swing
/// (both as a 0 to 1 ratio of the swing).
/// </summary>
public class PoleBehaviour : MonoBehaviour
{
    public bool followGrabTarget;
    public bool useOffhand;
    public float length = 1f;
    public float rotation;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Reset()
    {
        length = 1f;
        rotation = 0f;
    }

    public void SetLength(float ratio)
    {
        length = ratio;
    }

    public void SetRotation(float ratio)
    {
        rotation = ratio;
    }
}
