/*
 * Serializable enum of role direction, left or right, with None last.
 */
using System;

#pragma warning disable CS0414

[Serializable]
public enum RoleDir
{
    Left,
    Right,
    None
}
