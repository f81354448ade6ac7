using System;

[Serializable]
public enum TrackPointType
{
    /// <summary>
    /// 无关联
    /// </summary>
    None,
    /// <summary>
    /// 轨道1(第一行)
    /// </summary>
    p1,
    /// <summary>
    /// 轨道2(第二行)
    /// </summary>
    p2,
    /// <summary>
    /// 恐龙轨道跟节点
    /// </summary>
    DinosaurRoot,
    /// <summary>
    /// 轨道子节点
    /// </summary>
    DinosaurItem
}
