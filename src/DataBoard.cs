/*
 * Puts text into a board's title and value labels. The numeric setters format to two decimals with
 * a unit, so SetTime(9.5f) shows 9.50 s, SetSpeed adds m/s and SetDistance adds m, while Activate
 * and Deactivate switch the whole board object.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A HUD board: a title and a value (time, speed, distance or any text).
/// </summary>
public class DataBoard : MonoBehaviour
{
    public enum DataBoardAlignment
    {
        Normal,
        Inverted
    }

    public Text title;
    public Text value;
    public DataBoardAlignment alignment;

    /// <summary>
    /// Only stores the new alignment.
    /// </summary>
    public void Align(DataBoardAlignment newAlignment)
    {
        alignment = newAlignment;
    }

    public void SetTitle(string text)
    {
        title.text = text;
    }

    public void SetText(string text)
    {
        value.text = text;
    }

    public void SetTime(float seconds)
    {
        SetText(seconds.ToString("N2") + " s");
    }

    public void SetSpeed(float speed)
    {
        SetText(speed.ToString("N2") + " m/s");
    }

    public void SetDistance(float metres)
    {
        SetText(metres.ToString("N2") + " m");
    }

    public void Activate()
    {
        gameObject.SetActive(true);
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }
}
