/*
 * Fills one competitor row in the fixture list with a name, face, flag, time or rank text, and a
 * highlight toggle. Face and flag are copied by sprite from the given Images, so the source Images
 * are only read.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIzombie : MonoBehaviour
{
    public Image zombieFace, flag;
    public GameObject hightlight;
    public Text name, clock;

    public void setName(string _name)
    {
        name.text = _name; 
    }

    public void setFace(Image _zombieFace)
    {
        zombieFace.sprite = _zombieFace.sprite;
    }

    public void setTime(float _time)
    {
        clock.text = _time.ToString("N2");
    }

    /// <summary>
    /// This overload prints a rank as an integer. A value of -1 is shown as a dash.
    /// </summary>
    public void setTime(int pos){
        if (pos == -1)
        {
            clock.text ="-";
        }else{
            clock.text = pos.ToString();
        }
    }

    public void changeFlag(Image goldenFlag){
        flag.sprite = goldenFlag.sprite;
    }

    public void highlightMe(){
        hightlight.gameObject.SetActive(true);
    }

    public void shutdownMe(){
        hightlight.gameObject.SetActive(false);
    }
}
