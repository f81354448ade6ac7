using System;

#pragma warning disable CS0414

/// <summary>
/// 缓存类型
/// </summary>
[Serializable]
public enum CacheType
{
    /// <summary>
    /// NORMAL is zero and is therefore the default for an unset field.
    /// </summary>
    NORMAL,     //本地缓存
    FOREVER,    //永久缓存
}
