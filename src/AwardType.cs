/*
 * Serializable enum telling a coin award apart from a dinosaur award.
 */
using System;

#pragma warning disable CS0414

[Serializable]
public enum AwardType
{
    Coin,
    Dinosaur
}
