using UnityEngine;

/// <summary>
/// A guide step id and the UI target it points at (null when the step has none).
/// </summary>
public class GuideInfo
{
    public int id;
    public RectTransform rectTransform;

    public GuideInfo(int id, RectTransform rectTransform)
    {
        this.id = id;
        this.rectTransform = rectTransform;
    }
}
