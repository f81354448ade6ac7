/*
 * Serializable enum with three platform members: YiDong, DianXin and LianTong.
 */
using System;

#pragma warning disable CS0414

[Serializable]
public enum PlatformType
{
    YiDong,
    DianXin,
    LianTong
}
