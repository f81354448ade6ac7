/*
 * Returns localized text for a key, using the enum name of the current SettingData language as the
 * column name; LanguageType.English reads the "English" column.
 */
using UnityEngine;

public class LanguageData : ICSVData<LanguageData>
{
    public LanguageData() : base()
    {
        InitData("LanguageData");
    }

    private string GetTextByLanguage(string id, string language)
    {
        return GetProperty(language, id);
    }

    public string GetText(string key)
    {
        return GetTextByLanguage(key, SingletonBase<SettingData>.Instance.Language.ToString());
    }
}
