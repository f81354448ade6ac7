/// <summary>
/// Reads mission definitions from the MissionData table by id: type, name, description, target
/// count and coin reward.
/// </summary>
public class MissionData : ICSVData<MissionData> 
{
    public MissionData() : base()
    {
        InitData("MissionData");
    }

    public MissionType GetMissionType(int id)
    {
        string strType = GetProperty("MissionType",id);
        // The MissionType cell must be a MissionType member name; otherwise Enum.Parse throws.
        return (MissionType)System.Enum.Parse(typeof(MissionType),strType);
    }

    public string GetName(int id)
    {
        return GetProperty("Name", id);
    }

    public string GetDesc(int id)
    {
        return GetProperty("Desc", id);
    }


    public int GetTargetCount(int id)
    {
        return GetPropertyToInt("TargetCount", id);
    }

    public int GetRewardCoin(int id)
    {
        return GetPropertyToInt("RewardCoin", id);
    }
}
