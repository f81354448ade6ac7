/// <summary>
/// Description  : 数据管理器
/// </summary>

using UnityEngine;

/// <summary>
/// 数据管理器类
/// </summary>
public class DataManager : MonoSingletonBase<DataManager>
{
    /// <summary>
    /// There is nothing to set up; this only overrides the base class hook.
    /// </summary>
    public override void Init()
    {
       
    }
   
}
