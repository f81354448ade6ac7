/*
 * Serializable enum of device quality tiers Low, Mid and High, with UnKnow last.
 */
using System;

#pragma warning disable CS0414

[Serializable]
public enum DevicesQualityLevel
{
    Low,
    Mid,
    High,
    UnKnow
}
