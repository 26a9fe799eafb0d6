using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the locale string of its key in the Text beside it.
/// </summary>
public class LocalizedText : MonoBehaviour
{
    public string localeStringCode;

    public void UpdateText()
    {
        GetComponent<Text>().text = LocaleLoader.GetString(localeStringCode);
    }
}
