using System;

/// <summary>
/// 广告渠道
/// </summary>
[Serializable]
public enum AdChannelsType
{
    VIVO,
    OPPO
}
