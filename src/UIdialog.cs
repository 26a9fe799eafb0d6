/*
 * Runs the trainer dialog: it sets the face sprite, font size and localization key for intro,
 * end-of-round, end-of-match and fault messages, and handles the training buttons. Most keys are
 * built as "ui." + the lowercased current game mode + a suffix, so a mode whose name lowercases to
 * m gives "ui.m.intro". Every setter refreshes the LocalizedText after changing the key, and any
 * branch that sets no key leaves the previous text in place. The win field is written by the
 * end-of-round and end-of-match setters and later read by GoToTrainingAction. Because of that
 * shared state, a setter must run before the training button is pressed for it to act correctly.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIdialog : MonoBehaviour
{
    public Image face;
    public Text dialog;
    public Image happy, normal, mad, sad;
    public GameObject notification;
    public GameObject loadingPanel;
    /// <summary>
    /// Result of the most recent round or match evaluation. It decides whether GoToTrainingAction
    /// leaves the scene.
    /// </summary>
    private bool win = false;

    public void Start()
    {
        // Rich text is enabled so localized strings can carry markup.
        dialog.supportRichText = true;
    }

    public void SetInitRoundDialog()
    {
        SetInitMatchDialog();
    }


    public void SetInitMatchDialog()
    {
        face.sprite = normal.sprite;

        dialog.fontSize = 36;
        string pre = "ui." + GameMaster.CurrentGameMode.ToString().ToLower() + ".intro";

        dialog.GetComponent<LocalizedText>().localeStringCode = pre;
        dialog.GetComponent<LocalizedText>().UpdateText();

        notification.SetActive(false);
        // Clears any earlier result, so a training press right after the intro does not count as a
        // win.
        win = false;
    }

    /// <summary>
    /// Always leaves the scene. If a reward can be collected or the first free training is
    /// available, it goes to the training scene. Otherwise it goes to the profile scene, flagged as
    /// coming from a discipline. It then lifts the touch blocker.
    /// </summary>
    public void GoToTrainingAlwaysAction()
    {
        if (Amanda.canCollectReward() || SaveData.Instance.FirstTrainingFreeEnable)
        {
            loadingPanel.SetActive(true);
            Application.LoadLevel("ZO-Training");
        }
        else
        {
            loadingPanel.SetActive(true);
            SaveData.Instance.ComingFromDiscipline = true;
            Application.LoadLevel("ZO-Profile");
        }
        TouchBlocker.Instance.Deactivate();
    }

    /// <summary>
    /// The touch blocker stays up from the button press until the callback passed to GameMaster
    /// runs and deactivates it.
    /// </summary>
    public void GoToTrainingAlways()
    {
        TouchBlocker.Instance.Activate();
        GameMaster.instance.OnTrainingButtonPressed(GoToTrainingAlwaysAction);
    }

    public void GoToTraining()
    {
        TouchBlocker.Instance.Activate();
        GameMaster.instance.OnTrainingButtonPressed(GoToTrainingAction);
    }


    /// <summary>
    /// Leaves the scene only after a lost evaluation past round 0. It chooses between the training
    /// and profile scenes the same way as GoToTrainingAlwaysAction. In every case it lifts the
    /// touch blocker that GoToTraining raised.
    /// </summary>
    public void GoToTrainingAction()
    {
        if (!win && GameMaster.instance.currentEventMaster.currentRound > 0)
        {
            if (Amanda.canCollectReward() || SaveData.Instance.FirstTrainingFreeEnable)
            {
                loadingPanel.SetActive(true);
                Application.LoadLevel("ZO-Training");
            }
            else
            {
                loadingPanel.SetActive(true);
                SaveData.Instance.ComingFromDiscipline = true;
                Application.LoadLevel("ZO-Profile");
            }
        }
        TouchBlocker.Instance.Deactivate();
    }

    public void SetEndRoundDialog(ZombieState[] stopwatch)
    {
        int currentRound = GameMaster.instance.GetHumanPlayer().currentRound;
        // IndexOf gives the human's place in the sorted array, or -1 if the human is missing.
        // CheckPosition then judges that place for the player's current round.
        int humanIndex = System.Array.IndexOf(stopwatch, GameMaster.instance.GetHumanPlayer());
        win = GameMaster.GetRaceMaster.raceRounds.CheckPosition(GameMaster.instance.GetHumanPlayer().currentRound, humanIndex);

        dialog.fontSize = 50;
        // The notification is shown only for a loss after the first round.
        if (!win && currentRound > 0)
            notification.SetActive(true);
        else
            notification.SetActive(false);


        switch (currentRound)
        {
            case 0:
                if (win)
                {
                    dialog.fontSize = 60;
                    face.sprite = happy.sprite;

                    // Outside a running event a round-0 win sets no new key, so the previous text
                    // is kept, but with the happy face and 60 pt size.
                    if (GameMaster.RunningEvent)
                    {
                        dialog.GetComponent<LocalizedText>().localeStringCode = "ui." + GameMaster.CurrentGameMode.ToString().ToLower() + ".round_win";
                    }
                }
                else
                {
                    face.sprite = mad.sprite;
                    dialog.GetComponent<LocalizedText>().localeStringCode = "ui." + GameMaster.CurrentGameMode.ToString().ToLower() + ".match_lastchance";
                }
                break;


            case 1:
            case 2:
                if (win)
                {
                    dialog.fontSize = 64;
                    face.sprite = happy.sprite;
                    dialog.GetComponent<LocalizedText>().localeStringCode = "ui." + GameMaster.CurrentGameMode.ToString().ToLower() + ".match_lastchance_win";
                }
                else
                {
                    face.sprite = sad.sprite;
                    dialog.GetComponent<LocalizedText>().localeStringCode = "ui." + GameMaster.CurrentGameMode.ToString().ToLower() + ".match_lose";
                }
                break;

            // Rounds past 2 change nothing here, but the text is still refreshed below.
            default:
                break;
        }

        dialog.GetComponent<LocalizedText>().UpdateText();     
    }

    /// <summary>
    /// Chooses the end-of-round message from a finishing position. A player fault overrides the
    /// position. Positions 0 and 1 count as good, 2 and 3 as regular, and any other value,
    /// including 4 or -1, as bad.
    /// </summary>
    public void SetEndRoundDialog(int pos)
    {
        dialog.fontSize = 50;
        if (GameMaster.instance.GetHumanPlayer().onFault)
        {
            dialog.fontSize = 50;
            face.sprite = mad.sprite;
            dialog.GetComponent<LocalizedText>().localeStringCode = "ui." + GameMaster.CurrentGameMode.ToString().ToLower() + ".round_win.fault";            
        }
        else
        {
            switch (pos)
            {
                case 0:
                case 1:
                    dialog.fontSize = 60;
                    face.sprite = happy.sprite;
                    dialog.GetComponent<LocalizedText>().localeStringCode = "ui." + GameMaster.CurrentGameMode.ToString().ToLower() + ".round_win.good";
                    break;

                case 2:
                case 3:
                    face.sprite = happy.sprite;
                    dialog.GetComponent<LocalizedText>().localeStringCode = "ui." + GameMaster.CurrentGameMode.ToString().ToLower() + ".round_win.regular";
                    break;

                default:
                    dialog.fontSize = 64;
                    face.sprite = sad.sprite;
                    dialog.GetComponent<LocalizedText>().localeStringCode = "ui." + GameMaster.CurrentGameMode.ToString().ToLower() + ".round_win.bad";
                    break;
            }
        }

        dialog.GetComponent<LocalizedText>().UpdateText();
    }

    /// <summary>
    /// Picks the medal by array index when CheckPosition reports a win. Any winning index other
    /// than 0 or 1, including -1, gets the bronze text.
    /// </summary>
    public void SetEndMatchDialog(ZombieState[] stopwatch)
    {
        int humanIndex = System.Array.IndexOf(stopwatch, GameMaster.instance.GetHumanPlayer());
        win = GameMaster.GetRaceMaster.raceRounds.CheckPosition(GameMaster.instance.GetHumanPlayer().currentRound, humanIndex);

        if (win)
        {
            dialog.fontSize = 70;
            face.sprite = happy.sprite;
            notification.SetActive(false);

            if (humanIndex == 0)
            {
                dialog.GetComponent<LocalizedText>().localeStringCode = "ui."+GameMaster.CurrentGameMode.ToString().ToLower() + ".match_win.gold";
            }
            else if (humanIndex == 1)
            {
                dialog.GetComponent<LocalizedText>().localeStringCode = "ui."+GameMaster.CurrentGameMode.ToString().ToLower() + ".match_win.silver";
            }
            else
            {
                dialog.GetComponent<LocalizedText>().localeStringCode = "ui." + GameMaster.CurrentGameMode.ToString().ToLower() + ".match_win.bronze";
            }

        }
        else
        {
            notification.SetActive(true);
            
            if (GameMaster.RunningEvent)
            {                
                dialog.fontSize = 50;
                int playerlastRound = GameMaster.instance.GetHumanPlayer().currentRound;
                // In a running event, a loss before round 3 gets the plain loss text. A loss at
                // round 3 or later gets the no-medal text.
                if (playerlastRound < 3)
                {
                    face.sprite = mad.sprite;
                    dialog.GetComponent<LocalizedText>().localeStringCode = "ui." + GameMaster.CurrentGameMode.ToString().ToLower() + ".match_lose";
                }else{
                    face.sprite = sad.sprite;
                    dialog.GetComponent<LocalizedText>().localeStringCode = "ui." + GameMaster.CurrentGameMode.ToString().ToLower() + ".match_win.nomedal";
                }

            }
            else
            {
                face.sprite = sad.sprite;
                dialog.GetComponent<LocalizedText>().localeStringCode = "ui." + GameMaster.CurrentGameMode.ToString().ToLower() + ".match_lose";
            }
        }

        dialog.GetComponent<LocalizedText>().UpdateText();
    }

    /// <summary>
    /// Uses the bare "fail" key without the game-mode prefix, and keeps whatever font size was last
    /// set.
    /// </summary>
    public void SetFaultDialog()
    {
        face.sprite = mad.sprite;
        dialog.GetComponent<LocalizedText>().localeStringCode = "fail";
        dialog.GetComponent<LocalizedText>().UpdateText();
    }

    /// <summary>
    /// Positions 0, 1 and 2 map to gold, silver and bronze, and set win. Any other position is a
    /// loss, with the no-medal text during a running event and the plain loss text otherwise.
    /// </summary>
    public void SetEndMatchDialog(int pos)
    {        
        
        dialog.fontSize = 50;

        switch (pos)
        {
            case 0:
                dialog.fontSize = 64;
                face.sprite = happy.sprite;
                dialog.GetComponent<LocalizedText>().localeStringCode = "ui." + GameMaster.CurrentGameMode.ToString().ToLower() + ".match_win.gold";
                notification.SetActive(false);
                win = true;
                break;
            case 1:
                dialog.fontSize = 64;
                face.sprite = happy.sprite;
                dialog.GetComponent<LocalizedText>().localeStringCode = "ui." + GameMaster.CurrentGameMode.ToString().ToLower() + ".match_win.silver";
                notification.SetActive(false);
                win = true;
                break;
            case 2:
                dialog.fontSize = 64;
                face.sprite = happy.sprite;
                dialog.GetComponent<LocalizedText>().localeStringCode = "ui." + GameMaster.CurrentGameMode.ToString().ToLower() + ".match_win.bronze";
                notification.SetActive(false);
                win = true;
                break;

            default:
                dialog.fontSize = 50;
                face.sprite = sad.sprite;
                if (GameMaster.RunningEvent)
                {
                    dialog.GetComponent<LocalizedText>().localeStringCode = "ui."+GameMaster.CurrentGameMode.ToString().ToLower() + ".match_win.nomedal";
                }
                else
                {
                    dialog.GetComponent<LocalizedText>().localeStringCode = "ui."+GameMaster.CurrentGameMode.ToString().ToLower() + ".match_lose";
                }
                notification.SetActive(true);
                win = false;
                break;
        }

        dialog.GetComponent<LocalizedText>().UpdateText();        
    }
    public void ShutUpTrainer() {
        gameObject.SetActive(false);
    }
}
