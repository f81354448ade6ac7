using TMPro;
using UnityEngine;

/// <summary>
/// Sets the text beside it to LanguageData's text for key each time it is enabled; disable it
/// where code writes the text itself.
/// </summary>
public class LocalizeTxt : MonoBehaviour
{
    public string key = "";

    private void OnEnable()
    {
        GetComponent<TextMeshProUGUI>().text = SingletonBase<LanguageData>.Instance.GetText(key);
    }
}
