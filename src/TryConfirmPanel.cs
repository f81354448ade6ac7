/*
 * Popup asking whether to try a dinosaur: Show receives its id and fills in the icon and localized
 * prompt. The try button passes the id to DinosaurPanel.TryUse, and the close button continues to
 * MainMenuPanel.OnStart; both log a Popup_TryDinosaur event.
 */
using UnityEngine;
using UnityEngine.UI;

public class TryConfirmPanel : BasePanel
{
    public Text textTip;
    public Image imgDinosaur;

    private System.Action tryUseCB;
    private int curId;

    public override void Init()
    {
        base.Init();
    }

    public void OnTryUseClick()
    {
        DinosaurPanel.Instance.TryUse(curId);
        Hide();
        CollectInfoEvent.SendEvent(EventType.Popup_TryDinosaur, "Item", "试用", "Name", SingletonBase<SelfAnimalData>.Instance.GetName(curId));
    }

    public override void Show(object obj)
    {
        base.Show();
        // obj must be a boxed int; the cast throws otherwise.
        int id = (int)obj;
        curId = id;
        imgDinosaur.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.DinosaurAtlas, SingletonBase<SelfAnimalData>.Instance.GetIconName(id));
        imgDinosaur.SetNativeSize();
        // The localized prompt is used as a format string, with the localized dinosaur name as its
        // argument.
        textTip.text = string.Format(SingletonBase<LanguageData>.Instance.GetText("是否试用"), SingletonBase<LanguageData>.Instance.GetText(SingletonBase<SelfAnimalData>.Instance.GetName(id)));
    }

    public override void Hide()
    {
        base.Hide();
    }

    public void OnCloseBtnClick()
    {
        Hide();
        CollectInfoEvent.SendEvent(EventType.Popup_TryDinosaur, "Item", "关闭");
        MainMenuPanel.Instance.OnStart();
    }
}
