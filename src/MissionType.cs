/// <summary>
/// Not Serializable; values are read at runtime only, so adding members at the end keeps existing
/// numbers.
/// </summary>
public enum MissionType
{
    /// <summary>
    /// 单次恐龙碰撞摧毁建筑次数
    /// </summary>
    SingleDestroy,
    /// <summary>
    /// 单次恐龙碰撞摧毁建筑个数
    /// </summary>
    TotalDestroy,
    /// <summary>
    /// 观看广告次数
    /// </summary>
    WatchAd,
    /// <summary>
    /// 进入游戏次数
    /// </summary>
    PlayGame,
    /// <summary>
    /// 使用道具
    /// </summary>
    UseProp,
    /// <summary>
    /// 达到前几名
    /// </summary>
    Top
}
