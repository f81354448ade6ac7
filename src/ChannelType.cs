/*
 * Serializable enum choosing between the SDK channel and the default one.
 */
using System;

#pragma warning disable CS0414

[Serializable]
public enum ChannelType
{
    SDK,
    Default
}
