/*
 * Serializable enum naming five camera roles, from GamePlay to GameEndEffect.
 */
using System;

#pragma warning disable CS0414

[Serializable]
public enum CameraType
{
    GamePlay,
    MainPanel,
    Effect,
    Select,
    GameEndEffect
}
