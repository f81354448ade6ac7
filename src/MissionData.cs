/// <summary>
/// Values start at 1 and rise by one. Saved missions store them as numbers, so add new members only
/// at the end.
/// </summary>
public enum MissionType
{
    DAILY_ONE_JUMP = 1,
    DAILY_ATTACK,
    DAILY_FIND,
    DAILY_PUSH,
    DAILY_COLLECT,
    DAILY_PASS,
    DAILY_NAV,
    DAILY_IRON,
    DAILY_DESTROY,
    DAILY_X5,
    DAILY_ATTACK1,
    DAILY_CLASSIC,
    DAILY_AD,
    DAILY_BOMB,
    DAILY_ONE_DARK,
    DAILY_JUMP,
    DAILY_X,
    DAILY_GOLD
}

public class MissionData : ICSVData<MissionData> 
{
    public MissionData() : base()
    {
        InitData("MissionData");
    }

    /// <summary>
    /// The MissionType cell must hold a member name or number, otherwise Enum.Parse throws.
    /// </summary>
    public MissionType GetMissionType(int id)
    {
        string strType = GetProperty("MissionType",id);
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
