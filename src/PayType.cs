/*
 * Serializable enum of purchases with explicit values 1 and 2, so 0 names no member.
 */
using System;

#pragma warning disable CS0414

[Serializable]
public enum PayType
{
    NoAd = 1,
    AllDinosaurs = 2
}
