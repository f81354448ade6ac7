using UnityEngine;

/// <summary>
/// Marks the object a guide step points at and registers it with GuideEvent under guideID.
/// </summary>
public class GuideInfoCollect : MonoBehaviour
{
    public int guideID;

    /// <summary>
    /// True when code adds this component and calls Init itself; otherwise it registers in Start.
    /// </summary>
    public bool setActive;

    private void Start()
    {
        if (!setActive)
        {
            Init();
        }
    }

    public void Init()
    {
        RectTransform rectTransform = GetComponent<RectTransform>();
        MonoSingletonBase<GuideEvent>.Instance.AddGuideInfoDict(guideID, SingletonBase<GuideTextData>.Instance.GetGuideInfo(guideID, rectTransform), transform);
    }
}
