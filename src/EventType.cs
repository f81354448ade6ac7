/*
 * Serializable enum of analytics event names covering screens, ad placements, upgrades, purchases
 * and in-game activities. Values are implicit and sequential, so inserting a member anywhere but
 * the end renumbers every later one and alters any stored integer.
 */
using System;

#pragma warning disable CS0414

[Serializable]
public enum EventType
{
    FirstPlayGameAndStart,
    Get_Dinosaur,
    Try_Dinosaur,
    Ui_Main,
    Ui_Select,
    Ui_Setting,
    Ui_New,
    Ui_End,
    UI_CrownDraw,
    Game,
    PointsLevel,
    Use_Dinosaur,
    Game_Ranking,
    Game_ConsecutiveWin,
    AD_Coin,
    AD_Try,
    AD_NewDioCoin,
    AD_DoubleCoin,
    AD_DoublePoints,
    AD_StartCoin,
    Firstgame,
    gt_start_play,//游戏登陆
    gt_end_play,//游戏离开
    gt_get_coins,//产出金币统计
    gt_cost_coins,//消耗金币统计
    gt_shoptrade,//消耗钻石统计
    ad_click_game,//广告点击
    ad_click_reward,//广告领取
    gt_time,//进入离开恐龙时间统计
    Upgrade_Attack,
    Upgrade_GrowthSpeed,
    Upgrade_CoinScope,
    Complete_Mission,
    Get_Prop,
    LargestSize,
    Unlock_DinosaurQuality,
    Popup_TryDinosaur,
    AD_ReplaceMission,
    AD_TryDinosaurPopup,
    AD_UnlockDinosaur,
    AD_UnLockDinosaur1,
    AD_UnLockDinosaur2,
    AD_UnLockDinosaur3,
    Pay,
    NoAd,
    AllDinosaurs,
    AD_CrownDraw,
    AD_TryStrengthen,
    DrawAward,
    Complete_GuideMission,
    //统计 单次统计
    AD_Statistics_MaxDinosaur,
    AD_Statistics_UnlockQuality,
    AD_Statistics_LostGold,
    AD_CoinGift,
    AD_MaxDinosaur,
    AD_UnlockQuality,
    AD_LostGold,

    // 游戏内事件
    StarterPacket,
    /// <summary>
    /// StarterPacket onward reuses GameEventType names, but the values differ: StarterPacket is 0
    /// there yet much later here, so convert between the two enums by name, not by casting the
    /// number.
    /// </summary>
    LevelPacket_Click,
    LevelPacket_Finish,
    PacketRain_Click,
    PacketRain_Finish,
    UI_Sign,
    DailySign,
    UI_ShareCard,
    ShareCardGet_Level,
    /// <summary>
    /// ShareCardGet_Wheel and the EasyMode and HardMode members below have no GameEventType
    /// counterpart.
    /// </summary>
    ShareCardGet_Wheel,
    ShareCardCompose,
    UI_ShareBonus,
    UI_Wheel,
    WheelUse_Free,
    WheelUse_AD_Click,
    WheelUse_AD_Finish,
    WheelPacketGet,
    UI_Quest,
    QuestAccomplished,
    QuestReward_Click,
    QuestReward_Finish,
    UI_Withdraw,
    EasyMode_Start,
    EasyMode_Finish,
    EasyMode_Fail,
    HardMode_Start,
    HardMode_Finish,
    HardMode_Fail,
}
