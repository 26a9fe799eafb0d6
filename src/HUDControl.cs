using UnityEngine;

/// <summary>
/// A group of HUD buttons. Shown or hidden, and active or not; only a shown, active group takes
/// the player's input.
/// </summary>
public class HUDControl : MonoBehaviour
{
    public bool active = true;

    public bool TakesInput
    {
        get { return gameObject.activeInHierarchy && active; }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Activate()
    {
        active = true;
    }

    public void Deactivate()
    {
        active = false;
    }
}
