using System;

#pragma warning disable CS0414

/// <summary>
/// 解锁类型
/// </summary>
[Serializable]
public enum UnLockType
{
    /// <summary>
    /// Serialized by position; append new unlock kinds after Draw.
    /// </summary>
    Coin, //消耗金币解锁
    Play, //玩xx局游戏
    RoundDestroy, //一次游戏中拆除xx栋建筑物
    AllDestroy, //积累拆除xx栋建筑物
    Score, //到达xx名次
    Day, //玩xx天游戏
    AD, //观看xx次视频
    Draw //购买
}
