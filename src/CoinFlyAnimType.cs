/*
 * Serializable enum selecting the coin fly animation for game over or missed coins.
 */
using System;

#pragma warning disable CS0414

[Serializable]
public enum CoinFlyAnimType
{
    GameOver,
    GetMissCoin,
}
