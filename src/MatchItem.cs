/*
 * A card that starts out showing a placeholder and flips to show a dinosaur icon, a nickname and a
 * colour background. Init resets it to the unflipped state and fills in the content. Turn animates
 * the flip with a small hop, and TurnImmediate jumps straight to the flipped state.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MatchItem : MonoBehaviour
{
    /// <summary>
    /// 默认图标
    /// </summary>
    public GameObject imgNone;

    /// <summary>
    /// 昵称
    /// </summary>
    public Text textName;

    public Image imgIcon;

    /// <summary>
    /// 信息页
    /// </summary>
    public GameObject infoObj;

    public GameObject imgFrame;

    public Image bg;

    public void Init(DinosaurInfoParam param)
    {
        transform.eulerAngles = Vector3.zero;
        imgNone.SetActive(true);
        infoObj.SetActive(false);

        imgIcon.sprite = AtlasManager.Instance.GetSprite(AtlasType.DinosaurAtlas, SelfAnimalData.Instance.GetIconName(param.dinosourId));
        textName.text = param.nickName;

        // The background sprite name is this colour's entry in UIMgr.MatchItemBgs with "2"
        // appended.
        bg.sprite = AtlasManager.Instance.GetSprite(AtlasType.IO, UIMgr.MatchItemBgs[param.colorId] + "2");

        imgIcon.SetNativeSize();

        // The frame is shown only for the entry whose ctlId is 0.
        imgFrame.SetActive(param.ctlId == 0);
    }

    public void Turn()
    {
        Sequence sequence = DOTween.Sequence();

        //正转
        sequence.Append(transform.DOLocalRotate(new Vector3(0, 90, 0), 0.35f).SetEase(Ease.InFlash).OnComplete(() =>
        {
            imgNone.SetActive(false);
            infoObj.SetActive(true);
        }));

        //回转
        sequence.Append(transform.DOLocalRotate(new Vector3(0, 180, 0), 0.27f).SetEase(Ease.OutFlash));

        sequence.Play();

        float y = transform.localPosition.y;
        //跳动
        Sequence sequence2 = DOTween.Sequence();
        sequence2.Append(transform.DOLocalMoveY(y + 30, 0.27f).SetEase(Ease.OutFlash));
        sequence2.Append(transform.DOLocalMoveY(y, 0.23f).SetEase(Ease.InFlash));
    }

    public void TurnImmediate()
    {
        transform.eulerAngles = new Vector3(0, 180, 0);
        imgNone.SetActive(false);
        infoObj.SetActive(true);
    }
}
