using UnityEngine;

public class DisciplineIconSelector : MonoBehaviour
{
    public GameObject[] disciplines;

    private void OnEnable()
    {
        // All icons are hidden first, so only the current mode's icon stays active.
        for (int i = 0; i < disciplines.Length; i++)
        {
            disciplines[i].SetActive(false);
        }

        // Mode value 1 shows disciplines[0]; values outside 1 to Length throw.
        disciplines[(int)GameMaster.CurrentGameMode - 1].SetActive(true);
    }
}
