/*
 * Serializable enum of mask shapes: none, circle or rectangle.
 */
using System;

#pragma warning disable CS0414

[Serializable]
public enum MaskType
{
    None,
    Circle,
    Rect,
}
