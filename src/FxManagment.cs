/*
 * Plays an athlete's fall or protest sound through two assigned audio sources.
 */
using UnityEngine;

public class FxManagment : MonoBehaviour
{
	public AudioSource fallSound;
	public AudioSource protesta;

	public void PlayFallSound()
	{
		fallSound.Play();
	}

	public void PlayProtesta()
	{
		protesta.Play();
	}
}
