/*
 * Serializable enum of the two background music tracks, with Music_Menu as 0.
 */
using System;

#pragma warning disable CS0414

[Serializable]
public enum MusicName
{
    Music_Menu,//菜单
    Music_Play,//游戏内
}
