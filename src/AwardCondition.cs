/*
 * Serializable enum of award conditions: None, or the AD member.
 */
using System;

#pragma warning disable CS0414

[Serializable]
public enum AwardCondition
{
    None,
    AD
}
