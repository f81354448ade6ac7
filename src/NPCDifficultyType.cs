/*
 * Serializable enum of NPC difficulty, with values Difficulty 0, Middle 1 and Easy 2.
 */
using System;

#pragma warning disable CS0414

[Serializable]
public enum NPCDifficultyType
{
    Difficulty,
    Middle,
    Easy
}
