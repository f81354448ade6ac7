/*
 * Serializable enum of five rarity grades, numbered from GENERAL 0 up to SPECIAL 4.
 */
using System;

#pragma warning disable CS0414

/// <summary>
/// 稀有类型
/// </summary>
[Serializable]
public enum RareType
{
    GENERAL,
    RARE,
    EPIC,
    LEGEND,
    SPECIAL
}
