using System;
using Newtonsoft.Json;

/// <summary>
/// Player settings (language, quality, volumes), saved as "SettingData" and loaded on first access.
/// </summary>
public class SettingData : IJsonData<SettingData>
{
    public SettingDataParam settingData;

    /// <summary>
    /// QualityControl listens here; nothing in the game changes the quality level, so it is never raised.
    /// </summary>
    public Action<DevicesQualityLevel> QualityOnChange;

    public SettingData()
    {
        string dataJson = InitData("SettingData", true, true);
        if (!String.IsNullOrEmpty(dataJson))
        {
            settingData = JsonConvert.DeserializeObject<SettingDataParam>(dataJson);
        }
        else
        {
            settingData = new SettingDataParam();
        }
    }

    public void SaveData()
    {
        SaveData(JsonConvert.SerializeObject(settingData));
    }

    public LanguageType Language
    {
        get { return settingData.language; }
        set { settingData.language = value; }
    }

    public DevicesQualityLevel PlayerSettingQualityLevel
    {
        get { return settingData.qualityLevel; }
    }
}

/// <summary>
/// The saved settings. Volumes run from 0 to 1.
/// </summary>
public class SettingDataParam
{
    public LanguageType language = LanguageType.Chinese;
    public DevicesQualityLevel qualityLevel = DevicesQualityLevel.High;
    public float musicVol = 1;
    public float soundVol = 1;
}
