/*
 * Serializable enum of UI animation directions: four sides, plus None at value 4.
 */
using System;

#pragma warning disable CS0414

[Serializable]
public enum UIAnimDir
{
    Left,
    Right,
    Top,
    Bottom,
    None,
}
