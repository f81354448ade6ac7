/*
 * Represents one face-down card in a draw panel. Turn spends one crown and asks DrawPanel for an
 * award. Its callback fills in the card face and either grants coins or unlocks a dinosaur. The
 * card then flips with a rotation and a small hop. Init resets the card face-down, and
 * TurnImmediate shows the face without spending or granting anything.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DrawItem : MonoBehaviour
{
    public GameObject imgNone;
    public Button btnNone;

    public GameObject objInfo;
    public TextMeshProUGUI textName;
    public Image imgIcon;
    public Image imgBgQuality;

    /// <summary>
    /// Set on the first successful Turn and cleared only by Init, so each card can be turned once
    /// per reset.
    /// </summary>
    bool isTurning;

    public void Init()
    {
        isTurning = false;
        transform.eulerAngles = new Vector3(0, 0, 0);
        imgNone.SetActive(true);
        objInfo.SetActive(false);
    }

    public void OnDrawClick()
    {
        Turn();
    }

    public void Turn()
    {
        if (isTurning)
        {
            return;
        }

        // With no crown there is no draw: the card stays face-down and isTurning stays false.
        if (SingletonBase<PlayerData>.Instance.playerData.drawData.crown<1)
        {
            return;
        }

        isTurning = true;
        // The crown is taken before the award is requested.
        SingletonBase<PlayerData>.Instance.playerData.drawData.crown -= 1;

        DrawPanel.Instance.DrawClick(this, award => {

            switch (award.awardType)
            {
                case AwardType.Coin:
                    textName.text = "<#bf6103>" + "x" +award.awardCount.ToString();
                    imgIcon.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, "icon-jinbidui");

                    // Coin awards are credited here directly; dinosaur awards go through
                    // UnLockDinosaur instead.
                    SingletonBase<PlayerData>.Instance.Coin += award.awardCount;

                    imgBgQuality.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.IO, "bg-zhengmian-jb");

                    CollectInfoEvent.SendEvent(EventType.DrawAward, "Name", "金币" + award.awardCount);
                    break;
                case AwardType.Dinosaur:
                    imgIcon.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.DinosaurAtlas, SingletonBase<SelfAnimalData>.Instance.GetIconName(award.awardID));
                    textName.text = GetColorByDinId(award.awardID) + award.Name;
                    imgBgQuality.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.IO, GetBgNameByDinId(award.awardID));
                    SingletonBase<PlayerData>.Instance.UnLockDinosaur(award.awardID);

                    CollectInfoEvent.SendEvent(EventType.DrawAward, "Name", award.Name);
                    CollectInfoEvent.SendEvent(EventType.Get_Dinosaur, "Name", award.Name);
                    break;
            }
            Debug.Log("抽卡 id:" + award.id + " 名称:" + award.Name + " 数量:" + award.awardCount);
        });

        // Called after DrawClick returns, so it sizes the icon to whatever sprite the callback has
        // set by then.
        imgIcon.SetNativeSize();

        Sequence seq = DOTween.Sequence();
        // The faces swap when the card is edge-on at 90°, so the switch is hidden before the card
        // turns on to 180°.
        seq.Append(transform.DOLocalRotate(new Vector3(0, 90, 0), 0.25f).SetEase(Ease.InFlash).OnComplete(() => {
            imgNone.SetActive(false);
            objInfo.SetActive(true);

        }));
        seq.Append(transform.DOLocalRotate(new Vector3(0, 180, 0), 0.25f).SetEase(Ease.OutFlash));
        seq.Play();

        // The hop lasts 0.28 + 0.22 = 0.5 s, the same length as the two 0.25 s rotation steps.
        var originPosY = transform.localPosition.y;
        Sequence seq2 = DOTween.Sequence();
        // Each move has its own ease: out on the way up, in on the way down.
        seq2.Append(transform.DOLocalMoveY(originPosY + 30, 0.28f).SetEase(Ease.OutFlash));
        seq2.Append(transform.DOLocalMoveY(originPosY, 0.22f).SetEase(Ease.InFlash));
    }

    public void TurnImmediate()
    {
        transform.eulerAngles = new Vector3(0, 180, 0);
        imgNone.SetActive(false);
        objInfo.SetActive(true);
    }

    /// <summary>
    /// Unknown rarities fall back to the GENERAL colour tag here, while RARE adds no tag.
    /// </summary>
    public string GetColorByDinId(int dinId)
    {
        switch (SingletonBase<SelfAnimalData>.Instance.GetRareType(dinId))
        {
            case RareType.GENERAL:
                return "<#1baab7>";
            case RareType.RARE:
                return "";
            case RareType.EPIC:
                return "<#a731c2>";
            case RareType.LEGEND:
                return "<#e18a2e>";
            case RareType.SPECIAL:
                return "<#d66074>";
        }
        return "<#1baab7>";
    }

    public string GetBgNameByDinId(int dinId)
    {
        switch (SingletonBase<SelfAnimalData>.Instance.GetRareType(dinId))
        {
            case RareType.GENERAL:
                return "bg-zhengmian-pt";
            case RareType.RARE:
                return "bg-zhengmian-xy";
            case RareType.EPIC:
                return "bg-zhengmian-ss";
            case RareType.LEGEND:
                return "bg-zhengmian-cs";
            // SPECIAL reuses the LEGEND background; unknown rarities use the GENERAL one.
            case RareType.SPECIAL:
                return "bg-zhengmian-cs";
        }
        return "bg-zhengmian-pt";
    }
}
