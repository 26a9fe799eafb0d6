using UnityEngine;

/// <summary>
/// A HUD gauge (power or stamina) filled from 0 to 1.
/// </summary>
public class GaugeBar : MonoBehaviour
{
    public float gaugeValue;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
