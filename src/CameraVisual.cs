/*
 * Serializable enum with two camera view modes, free or locked.
 */
using System;

#pragma warning disable CS0414

[Serializable]
public enum CameraVisual
{
    Free,
    Lock,
}
