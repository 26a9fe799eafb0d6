/*
 * Records up to five round times and shows them in the child Text labels, with failed rounds
 * marked by a red X. Times are kept as numbers beside their labels so later calls can find the
 * best one or recolour matching entries. SetTime fills slots in order and clears everything when
 * it writes to slot 0. ColorTime must come after the times are stored, because it matches labels
 * by value.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeController : MonoBehaviour {

	/// <summary>
	/// Labels are taken from the child Text components in hierarchy order, and slot i of
	/// tiemposReales belongs to label i.
	/// </summary>
	private Text[] tiempos;
	private float[] tiemposReales;
	/// <summary>
	/// Index of the next slot to fill, which also counts the rounds recorded so far.
	/// </summary>
	private int round;

	void Start () {
		tiemposReales = new float[5];
		tiempos = GetComponentsInChildren<Text> ();
		Reset ();
	}

	public void Reset(){
		for (int i = 0; i < tiempos.Length; i++) {
			tiempos[i].text= string.Empty;
			tiemposReales[i]=0f;
		}
		round = 0;
	}

	public void SetTime(float roundtime){
		// Starting a new series at slot 0 wipes the labels and values left from the previous
		// series.
		if (round == 0) {
			Reset ();
		}

		tiemposReales [round] = roundtime;
		// Zero or a negative time marks a failed round. The value is still stored, so it can never
		// beat a real time in GetBestTime.
		if (roundtime <= 0)
        {
            tiempos[round].color = Color.red;
            tiempos[round].text = "X";
        }
        else
        {
            tiempos[round].text = roundtime.ToString("n2");
            tiempos[round].color = Color.white;
        }
			

		round++;

        // When GameMaster.ThrowEvent is set, the index wraps after the fifth time, and the next
        // SetTime call starts a fresh series.
        if (GameMaster.ThrowEvent)
            round = round == 5 ? 0 : round;
	}

	//Retorna el mejor tiempo de la carrera realizada
	public float GetBestTime(){
		// Returns the largest stored time. For 2.50, 0 and 3.10 it returns 3.10, and with no times
		// it returns 0.
		float besttime = 0f;
		for (int i = 0; i < tiempos.Length; i++) {
			besttime = besttime > tiemposReales[i]? besttime : tiemposReales[i]; 
		}
		return besttime;
	}

	public int GetCantRounds(){
		return round;
	}

	/// <summary>
	/// Recolours every label that holds the given time (within ±0.001) with the colour for medal
	/// position pos 0, 1 or 2. Other real times turn white, and entries under 0.01 (failed or
	/// empty) turn red. For any other pos, matching labels keep their current colour.
	/// </summary>
	public void ColorTime(float time, int pos){
		for (int i = 0; i < tiempos.Length; i++) {
			if(tiemposReales[i]>=0.01){
				if(time+0.001f >= tiemposReales[i] && time-0.001f < tiemposReales[i] ){
					if(pos == 0){
						tiempos[i].color = Color.yellow;
					}else if(pos ==1){
						tiempos[i].color = Color.grey;
					}else if(pos == 2){
						tiempos[i].color = new Color((219f/255f),(187f/255f),(81f/255f)); //metal bronce
					}
				}else{
					tiempos[i].color = Color.white;
				}
			}else{
				tiempos[i].color = Color.red;
			}
		}

	}
}
