/*
 * Serializable enums for how audio sub-items are picked and whether a sub-item is a clip or an
 * item.
 */
using System;

#pragma warning disable CS0414

[Serializable]
public enum AudioPickSubItemMode
{
    Disabled = 0,
    Random = 1,
    RandomNotSameTwice = 2,
    Sequence = 3,
    SequenceWithRandomStart = 4,
    AllSimultaneously = 5,
    TwoSimultaneously = 6,
    StartLoopSequenceWithFirst = 7,
    RandomNotSameTwiceOddsEvens = 8
}

[Serializable]
public enum AudioSubItemType
{
    Item = 1,
    /// <summary>
    /// Clip is 0, so an unset value reads as Clip.
    /// </summary>
    Clip = 0
}
