/*
 * When enabled, hides every face, then shows only the one indexed by the saved zombie's enum
 * value.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterProfileActivator : MonoBehaviour
{
	public GameObject[] faces;
	// Use this for initialization
	void OnEnable ()
	{
		for (int i = 0; i < faces.Length; i++) {
			faces [i].SetActive (false);
		}
		faces [(int)SaveData.Instance.CurrentZombiePlayer].SetActive (true);
	}

}
