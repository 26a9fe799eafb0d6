using UnityEngine;

/// <summary>
/// The pole vault bar. PoleVaultMaster sets its height each round; a knock drops it to the floor.
/// </summary>
public class VaultBar : MonoBehaviour
{
    public void Dismount()
    {
        transform.localPosition = new Vector3(transform.localPosition.x, 0f);
    }
}
