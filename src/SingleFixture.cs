/*
 * Drives a single match's fixture screen by switching between four mutually exclusive panels
 * (pre-match, mid-match, end-match and fault) and keeping the trainer dialog, the competitor face
 * list and the record labels in step with the chosen panel. Each state method activates exactly
 * one panel and disables the other three, so the most recent call decides what is on screen. The
 * finishing position comes from the face controller. It flows into the dialog text, into the human
 * player's stored end position and, at match end, into the win flag and the choice of retry or
 * continue button.
 */
using UnityEngine;

public class SingleFixture : MonoBehaviour {


	public GameObject preGame;
	public GameObject midGame;
	public GameObject endGame;
	public GameObject okButton;
    public GameObject faultGame;
    public GameObject tryagainButton;
    public GameObject continueButton;
	public UIdialog dialog;
	public FixtureRecords worldRecord;
	public FixtureRecords yourRecord;

	public FixtureRecords worldRecordMid, yourRecordMid;
	public FixtureRecords competitorsPause;

	public UIsingleController zController;

	void Start () {
	
	}

	public void Hide(){
		zController.Hide ();
	}

	/// <summary>
	/// Besides lifting the pause, this re-shows the OK button, so setPreGame calling it leaves the
	/// button visible.
	/// </summary>
	public void UnPause(){
		competitorsPause.UpdatePause (false);
		okButton.SetActive (true);
	}

    /// <summary>
    /// Hides the competitor faces and shows only the fault panel, using the dialog's fault text.
    /// </summary>
    public void SetFault(){
        dialog.gameObject.SetActive(true);
        dialog.SetFaultDialog();
        zController.Hide();

        preGame.SetActive(false);
        midGame.SetActive(false);
        faultGame.SetActive(true);
        endGame.SetActive(false);
    }

	/// <summary>
	/// Shows the pre-match panel with the starting faces hidden behind the dialog's intro text, and
	/// refreshes the pre-match record labels.
	/// </summary>
	public void setPreGame(ZombieState me){

        zController.Hide();
        zController.SetStartingFaces(me);

		UnPause ();
		dialog.gameObject.SetActive (true);
		dialog.SetInitMatchDialog ();
        faultGame.SetActive(false);
        preGame.SetActive (true);
        okButton.gameObject.SetActive(true);
        midGame.SetActive (false);
        endGame.SetActive (false);
        
		worldRecord.UpdateText ();
		yourRecord.UpdateText ();
	}



	public void Pause(){
		competitorsPause.UpdatePause (true);

	}

	/// <summary>
	/// Shows the pre-match panel with faces visible and no dialog. Before the first round the
	/// starting faces and pre-match records are used. From round 1 on, the final fixture faces and
	/// the mid-match record labels are used instead. The OK button is hidden either way.
	/// </summary>
	public void showFixture(ZombieState me){
		zController.Show ();
		if (GameMaster.instance.currentEventMaster.currentRound < 1) {
			okButton.SetActive (false);
			zController.SetStartingFaces (me);			
			worldRecord.UpdateText ();
			yourRecord.UpdateText ();
		} else {
			okButton.SetActive (false);
			zController.ShowFixtureFinal();
			worldRecordMid.UpdateText ();
			yourRecordMid.UpdateText ();

		}

		
		dialog.gameObject.SetActive (false);
		preGame.SetActive (true);
		midGame.SetActive (false);
        endGame.SetActive(false);
        faultGame.SetActive(false);
	}

	public void setMidGame(ZombieState me){
		zController.Show ();
		// The position returned by the face controller is reused for the end-of-round text and for
		// the player's stored end position.
		int pos = zController.SetFaces (me);
		dialog.gameObject.SetActive (true);
        dialog.SetEndRoundDialog(pos);
		preGame.SetActive (false);
		midGame.SetActive (true);
		endGame.SetActive (false);
        faultGame.SetActive(false);

		worldRecordMid.UpdateText ();
		yourRecordMid.UpdateText ();

		GameMaster.instance.GetHumanPlayer ().setEndPosition (pos);
	}

	public void setEndgame(ZombieState me){
		zController.Show ();
		dialog.gameObject.SetActive (true);
		int pos = zController.SetFinalFaces (me);
		dialog.SetEndMatchDialog (pos);
		preGame.SetActive (false);
		midGame.SetActive (false);
        endGame.SetActive(true);
        faultGame.SetActive(false);

        // Positions 0 to 2 are medal places, matching the medal cases in
        // UIdialog.SetEndMatchDialog(int). Position 3 or worse offers a retry and marks the race
        // as lost.
        if (pos >= 3)
        {
            tryagainButton.SetActive(true);
            continueButton.SetActive(false);
            GameMaster.instance.GetHumanPlayer().wonRace = false;
        }
        else {
            tryagainButton.SetActive(false);
            continueButton.SetActive(true);
            GameMaster.instance.GetHumanPlayer().wonRace = true;
        }

		GameMaster.instance.GetHumanPlayer ().setEndPosition (pos);
	    worldRecordMid.UpdateText ();
		yourRecordMid.UpdateText ();

	}



}
