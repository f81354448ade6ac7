using System;

#pragma warning disable CS0414

[Serializable]
public enum ShowType
{
    /// <summary>
    /// 正常由代码控制显示，注意显示此类窗体先隐藏其他窗体
    /// </summary>
    None,

    /// <summary>
    /// 保持现在状态
    /// 不需要隐藏，不需要突出显示
    /// </summary>
    Clone,

    /// <summary>
    /// 有遮罩版本的
    /// 第二窗体打开之后，不需要只当前显示状态的窗口
    /// 但是需要保持其存在状态
    /// </summary>
    Mask,
}
