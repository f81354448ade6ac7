/*
 * Reads draw prize rows from the DrawData table by id: name, award id and count, weight, award
 * condition and type, times and best-sequence values, with the two enum columns parsed by member
 * name.
 */
using System;

public class DrawData : ICSVData<DrawData>
{
    public DrawData()
        : base()
    {
        InitData("DrawData");
    }

    public string GetName(int id)
    {
        return GetProperty("Name", id);
    }

    public int GetAwardID(int id)
    {
        return GetPropertyToInt("AwardID", id);
    }

    public int GetAwardCount(int id)
    {
        return GetPropertyToInt("AwardCount", id);
    }

    public int GetWeight(int id)
    {
        return GetPropertyToInt("Weight", id);
    }

    public AwardCondition GetAwardCondition(int id)
    {
        // An empty AwardCondition cell maps to AwardCondition.None; any other text must be an
        // AwardCondition member name, or Enum.Parse throws.
        string value = GetProperty("AwardCondition", id);
        if(String.IsNullOrEmpty(value))
        {
            return AwardCondition.None;
        }

       return (AwardCondition)Enum.Parse(typeof(AwardCondition), value);
    }

    public int GetGetTimes(int id)
    {
        return GetPropertyToInt("GetTimes", id);
    }

    public int GetBestSequence(int id)
    {
        return GetPropertyToInt("BestSequence", id);
    }

    public AwardType GetAwardType(int id)
    {
        string value = GetProperty("AwardType", id);
        // Enum.Parse throws if the cell is empty or is not an AwardType member name.
        return (AwardType)Enum.Parse(typeof(AwardType), value);
    }
}
