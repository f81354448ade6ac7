/*
 * Reads tip rows from the MatchTipsData table: a text key and an icon name per id.
 */
using UnityEngine;

public class MatchTipsData : ICSVData<MatchTipsData>
{
    public MatchTipsData() : base()
    {
        InitData("MatchTipsData");
    }

    public string GetKey(int id)
    {
        return GetProperty("Key", id);
    }

    public string GetIconName(int id)
    {
        return GetProperty("IconName", id);
    }

}
