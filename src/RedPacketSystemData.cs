/// <summary>
/// Red packet texts and targets, keyed Task_1..Task_4 (tasks) and Lottery_1..Lottery_6 (fragments).
/// </summary>
public class RedPacketSystemData : ICSVData<RedPacketSystemData>
{
    public RedPacketSystemData()
    {
        InitData("RedPacketSystemData");
    }

    public string GetContentText(string key)
    {
        return GetProperty("Content", key);
    }

    public int GetTargetText(string key)
    {
        string value = GetProperty("Target", key);
        return string.IsNullOrEmpty(value) ? 0 : int.Parse(value);
    }
}
