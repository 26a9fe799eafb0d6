/*
 * Shows the fixture background for the human player's current round after disabling all four
 * backgrounds. Rounds 0 to 3 map to the base round, last chance, semifinal and grand-final
 * backgrounds. Any other round leaves every background hidden.
 */
using UnityEngine;

public class fullfixture : MonoBehaviour {
	public GameObject roundBase;
	public GameObject lastChance;
	public GameObject semiFinal;
	public GameObject grandFinalSemi;

    public void OnEnable()
    {
        resetBg();
        // SetCurrentFixture runs 0.01 seconds after enabling and is found by its name string, so
        // renaming that method stops the background from appearing.
        Invoke("SetCurrentFixture", 0.01f);
    }

    public void SetCurrentFixture()
    {
        switch (GameMaster.instance.GetHumanPlayer().currentRound)
        {
            case 0:
                roundBase.SetActive(true);
                break;
            case 1:
                lastChance.SetActive(true);
                break;
            case 2:
                semiFinal.SetActive(true);
                break;
            case 3:
                grandFinalSemi.SetActive(true);
                break;
            default:
                break;
        }
    }

    public void resetBg(){
		roundBase.SetActive (false);
		lastChance.SetActive (false);
		semiFinal.SetActive (false);
		grandFinalSemi.SetActive (false);
	}
}
