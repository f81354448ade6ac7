using System;

/// <summary>
/// 广告位. The name is the position name passed to the host, which answers with it, and
/// AdManager.AdSuccessStatistics parses it back, so names are kept as they are.
/// </summary>
[Serializable]
public enum ADSpot
{
    // 激励视频
    CoinGift,
    CoinReward,
    CoinRange,
    DoubleReward,
    DoubleScore,
    LostGold,
    CrownDraw,
    TryUseDinosaur,
    TryDinosaurPopup,
    UnLockDinosaur1,
    UnLockDinosaur2,
    UnLockDinosaur3,
    UnlockQuality,
    MaxDinosaur,
    StrengthAttack,
    StrengthCoinRange,
    StrengthGrow,
    RefreshMission,
    RefreshMissionSkip,
    QuitGift,
    // 插屏、场景广告
    MainPanel_Show,
    SettingPanel_Show,
    MissionPanel_Show,
    MissCoinPanel_Show,
    DinasourPanel_Show,
    NewDinasourPanel_Show,
    GameOverPanel_SHow,
    TryUesPanel,
    MatchPanel,
    NewDinosaur,
    GameEndAd,
    GetMissionReward,
    MissionGetCount,
    LotteryFinish,
    GetProp,
    UseProp,
    ChangeSelectDinosaur,
    SwitchoverDinosaur,
    StrenghenCount,
    GoldUpgrade,
    // 网赚版
    RewardVideoAD_RedGiftRain,
    RewardVideoAD_RedGiftWheel
}
