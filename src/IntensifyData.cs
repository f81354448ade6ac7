/*
 * Reads upgrade type rows from the IntensifyData table by id: display name, icon name, tips key
 * and the highest level the type allows.
 */
using UnityEngine;

public class IntensifyData : ICSVData<IntensifyData>
{
    public IntensifyData() : base()
    {
        InitData("IntensifyData");
    }

    public string GetName(int id)
    {
        return GetProperty("Name", id);
    }

    public string GetIconName(int id)
    {
        return GetProperty("IconName", id);
    }

    public string GetTipsKey(int id)
    {
        return GetProperty("TipsKey", id);
    }

    public int GetMaxLv(int id)
    {
        return GetPropertyToInt("MaxLv", id);
    }
}
