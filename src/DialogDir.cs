/*
 * Serializable enum placing a dialog on one of four sides or in the middle.
 */
using System;

#pragma warning disable CS0414

[Serializable]
public enum DialogDir
{
    Left,
    Right,
    Top,
    Bottom,
    Mid,
}
