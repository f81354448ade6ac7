/*
 * Serializable enum of the four screen corners where a tip note can sit.
 */
using System;

#pragma warning disable CS0414

[Serializable]
public enum NoteTipsPosType
{
    LeftTop,
    LeftButtom,
    RightTop,
    RightButtom
}
