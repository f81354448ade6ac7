using UnityEngine;

/// <summary>
/// 游戏内事件
/// </summary>
public enum GameEventType
{
    /// <summary>
    /// 点击“超值补给”Button
    /// </summary>
    StarterPacket,
    /// <summary>
    /// 点击“关卡礼包”按钮
    /// </summary>
    LevelPacket_Click,
    /// <summary>
    /// 完成“关卡礼包”
    /// </summary>
    LevelPacket_Finish,
    /// <summary>
    /// 点击“福利天降”按钮
    /// </summary>
    PacketRain_Click,
    /// <summary>
    /// 完成“福利天降”
    /// </summary>
    PacketRain_Finish,
    /// <summary>
    /// 打开“每日签到”界面
    /// </summary>
    UI_Sign,
    /// <summary>
    /// 领取每日签到奖励
    /// </summary>
    DailySign,
    /// <summary>
    /// 打开“分享卡片”界面
    /// </summary>
    UI_ShareCard,
    /// <summary>
    /// 通过通关获取的金币卡
    /// </summary>
    ShareCardGet_Level,
    /// <summary>
    /// 合成卡片
    /// </summary>
    ShareCardCompose,
    /// <summary>
    /// 打开“分享福利”
    /// </summary>
    UI_ShareBonus,
    /// <summary>
    /// 打开“幸运转盘”
    /// </summary>
    UI_Wheel,
    /// <summary>
    /// 点击“免费试玩”按钮
    /// </summary>
    WheelUse_Free,
    /// <summary>
    /// 点击“看视频领取”按钮
    /// </summary>
    WheelUse_AD_Click,
    /// <summary>
    /// 领取转盘奖励
    /// </summary>
    WheelUse_AD_Finish,
    /// <summary>
    /// 收到转盘赠送的福利
    /// </summary>
    WheelPacketGet,
    /// <summary>
    /// 打开“任务”界面
    /// </summary>
    UI_Quest,
    /// <summary>
    /// 玩家提交任务
    /// </summary>
    QuestAccomplished,
    /// <summary>
    /// 点击“看广告领取”
    /// </summary>
    QuestReward_Click,
    /// <summary>
    /// 领取任务奖励
    /// </summary>
    QuestReward_Finish,
    /// <summary>
    /// 打开“提现”界面
    /// </summary>
    UI_Withdraw,
}
