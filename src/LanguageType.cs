using System;

/// <summary>
/// 语言类型
/// </summary>

[Serializable]
public enum LanguageType
{
    /// <summary>
    /// Auto is zero, so an unset language means automatic selection.
    /// </summary>
    Auto,
    Chinese,
    English,
    French,
    Russian

}
