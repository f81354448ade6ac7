using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial: shows a GuideTextData step over the object registered for it with GuideEvent, runs
/// the step's Event when shown and its ClickAction when clicked (GuideEvent methods, by name), then
/// goes on to NextID or hides.
/// </summary>
public class GuidePanel : BasePanel
{
    public static GuidePanel Instance;

    public GameObject bg;
    public GameObject dialog;
    public GuideDialogTextShow dialogText;
    public Image imgRole;
    public GameObject arrow;
    public GameObject finger;
    public RectGuidanceController rectGuidance;

    /// <summary>
    /// Covers the screen: a click anywhere runs a FullScreen step and is swallowed otherwise.
    /// </summary>
    public Button btnFullScreen;

    /// <summary>
    /// Laid over the target of a Button step; only a click here runs that step.
    /// </summary>
    public Button btnTarget;

    private int curId;
    private RectTransform curTarget;

    public override void Init()
    {
        Instance = this;
        base.Init();
        btnFullScreen.onClick.AddListener(() =>
        {
            if (SingletonBase<GuideTextData>.Instance.GetClickType(curId) == ClickType.FullScreen)
            {
                OnGuideClick();
            }
        });
        btnTarget.onClick.AddListener(OnGuideClick);
    }

    /// <summary>
    /// A step with FinishType Auto counts as done as soon as it shows; Condition steps are
    /// finished by the game (101 when the first result screen closes). Steps already finished are
    /// skipped, on to their NextID.
    /// </summary>
    public void ShowGuideById(int id)
    {
        GuideTextData data = SingletonBase<GuideTextData>.Instance;
        while (SingletonBase<PlayerData>.Instance.IsFinishGuide(id))
        {
            id = data.GetNextID(id);
        }
        curId = id;
        curTarget = MonoSingletonBase<GuideEvent>.Instance.GetGuideInfo(id).rectTransform;
        Show();
        transform.SetAsLastSibling();

        bg.SetActive(data.GetIsShowBG(id));
        string text = SingletonBase<LanguageData>.Instance.GetText(data.GetGuideText(id));
        dialog.SetActive(!string.IsNullOrEmpty(text));
        if (dialog.activeSelf)
        {
            dialogText.SetText(text);
        }

        RoleDir roleDir = data.GetRoleDir(id);
        imgRole.gameObject.SetActive(roleDir != RoleDir.None);
        if (roleDir != RoleDir.None)
        {
            imgRole.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, data.GetRoleSprite(id));
            // The role faces the dialog: mirrored when it stands on the right.
            imgRole.transform.localScale = new Vector3(roleDir == RoleDir.Right ? -1 : 1, 1, 1);
        }

        bool hasTarget = curTarget != null;
        btnTarget.gameObject.SetActive(hasTarget && data.GetClickType(id) == ClickType.Button);
        if (hasTarget)
        {
            btnTarget.transform.position = curTarget.position;
        }

        // The finger waits until the mask has closed in on the target.
        finger.SetActive(false);
        bool hasMask = hasTarget && data.GetMaskType(id) != MaskType.None;
        rectGuidance.gameObject.SetActive(hasMask);
        if (hasMask)
        {
            rectGuidance.SetTarget(curTarget);
        }
        else
        {
            SetMaskOffsetDone();
        }

        string eventName = data.GetEvent(id);
        if (!string.IsNullOrEmpty(eventName))
        {
            MonoSingletonBase<GuideEvent>.Instance.SendMessage(eventName);
        }

        if (data.GetFinishType(id) == FinishType.Auto)
        {
            SingletonBase<PlayerData>.Instance.FinishGuide(id);
        }
    }

    public void SetArrowState(bool isShow)
    {
        arrow.SetActive(isShow);
    }

    /// <summary>
    /// Called once the mask has shrunk onto the target: the finger then points at it.
    /// </summary>
    public void SetMaskOffsetDone()
    {
        bool showFinger = curTarget != null && SingletonBase<GuideTextData>.Instance.HaveFinger(curId);
        finger.SetActive(showFinger);
        if (showFinger)
        {
            finger.transform.position = curTarget.position;
        }
    }

    /// <summary>
    /// The click action runs first, so an action that hides the panel ends the series; a last step
    /// whose action leaves the panel open is hidden here.
    /// </summary>
    private void OnGuideClick()
    {
        GuideTextData data = SingletonBase<GuideTextData>.Instance;
        int id = curId;
        string clickAction = data.GetClickAction(id);
        if (!string.IsNullOrEmpty(clickAction))
        {
            MonoSingletonBase<GuideEvent>.Instance.SendMessage(clickAction);
        }

        int nextId = data.GetNextID(id);
        if (nextId > 0)
        {
            ShowGuideById(nextId);
        }
        else
        {
            UIMgr.HidePanel(PanelType.GuidePanel);
        }
    }
}
