using UnityEngine;

public enum UILayerType
{
    /// <summary>
    /// Listed from bottom to top, which suggests a higher value is a higher layer.
    /// </summary>
    Fixed,//固定在底部
    Default,//普通
    Dialog,//对话框
    Loading,//加载
    Tip,//提示

}
