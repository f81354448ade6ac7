using System;

/// <summary>
/// 广告类型
/// </summary>
[Serializable]
public enum ADType
{
    /// <summary>插屏广告</summary>
    CPAD,
    /// <summary>激励视频广告</summary>
    RewardVideoAD,
    /// <summary>场景视频广告</summary>
    SceneVideoAD,
    /// <summary>网赚版红包广告</summary>
    RedGift
}
