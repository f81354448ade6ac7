using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bot nickname table; each row holds one name per language column.
/// </summary>
public class AINameData : ICSVData<AINameData>
{
    public AINameData()
    {
        InitData("AINameData");
    }

    public void RefreshData()
    {
        InitData("AINameData");
    }

    public string GetCNName(int Id)
    {
        return GetProperty("cn", Id);
    }

    public string GetENName(int Id)
    {
        return GetProperty("en", Id);
    }

    /// <summary>
    /// Picks a bot name, redrawing up to 30 times while it is already in nameList, and never
    /// returns the player name. With no list, the first draw is returned as is.
    /// </summary>
    public string GetRandomName(List<string> nameList = null)
    {
        if (nameList == null || nameList.Count < 1)
        {
            return GetRandomNickName();
        }

        string nickName;

        int tryCount = 0;
        while (true)
        {
            nickName = GetRandomNickName();
            tryCount++;
            if (nameList.IndexOf(nickName) >= 0 && tryCount < 30)
            {
                continue;
            }
            if (!nickName.Equals(PlayerPrefs.GetString("PlayerName", "Player")))
            {
                break;
            }
        }

        return nickName;
    }

    private string GetRandomNickName()
    {
        int count = GetDataRow();
        int index = UnityEngine.Random.Range(1, count + 1);

        // Only English reads the GetENName column; every other language uses the cn column.
        if (SingletonBase<SettingData>.Instance.Language == LanguageType.English)
        {
            return GetENName(index);
        }
        else
        {
            return GetCNName(index);
        }
    }
}
