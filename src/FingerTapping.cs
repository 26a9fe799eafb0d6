using UnityEngine;

/// <summary>
/// The hint that shows a new player how to tap the run buttons in turn.
/// </summary>
public class FingerTapping : MonoBehaviour
{
    public static FingerTapping instance;

    public GameObject hint;

    void Awake()
    {
        instance = this;
    }

    public void StartTapping()
    {
        hint.SetActive(true);
    }

    public void Hide()
    {
        hint.SetActive(false);
    }
}
