/*
 * Struct pairing a maskable UI graphic with a stored original Color value.
 */
using UnityEngine.UI;
using UnityEngine;

#pragma warning disable CS0414

/// <summary>
/// 文本颜色参数
/// </summary>
public struct GraphicParam
{
    public MaskableGraphic graphic;
    public Color originalColor;
}
