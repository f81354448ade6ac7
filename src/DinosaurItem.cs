/*
 * Drives one dinosaur card in a collection panel. Init reads the card's rarity and icon from
 * SelfAnimalData, picks a background sprite by rarity, registers two badge track points and then
 * calls Refresh. Refresh rebuilds the name and the in-use mark; for a locked dinosaur it also
 * rebuilds the unlock requirement text and the can-get badges, using PlayerData and the owning
 * DinosaurPanel's area check. Clicks are passed back to that panel. The id is kept as a string and
 * parsed to int on each use.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DinosaurItem : MonoBehaviour
{
    public TextMeshProUGUI textName;
    public TextMeshProUGUI textPrice;

    public GameObject imgFrame;
    public GameObject imgUse;
    public GameObject imgLock;
    public GameObject imgCanGet;
    public GameObject imgCanGet2;

    public Image imgBg;
    TrackPoint canGetTrackPoint;
    TrackPoint canGetTrackPoint2;

    public Image icon;

    DinosaurPanel dinosaurPanel;

    /// <summary>
    /// Must hold decimal digits, or int.Parse throws FormatException. Refresh also compares it as
    /// text against the player's chosen dinosaur id.
    /// </summary>
    public string id;
    RareType rareType;

    public ParticleSystem effUnLock;
    public Animator effLight;

    public void Init(string id,DinosaurPanel dinosaurPanel)
    {
        this.dinosaurPanel = dinosaurPanel;
        this.id = id;

        rareType = SingletonBase<SelfAnimalData>.Instance.GetRareType(int.Parse(id));

        icon.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.DinosaurAtlas, SingletonBase<SelfAnimalData>.Instance.GetIconName(int.Parse(id)));
        icon.SetNativeSize();

        
     
        // Both badges get track points under the item and root types. Refresh uses these, so Init
        // must run before any Refresh.
        canGetTrackPoint = SingletonMonoBehaviour<TrackPointMgr>.Instance.RegistTrackPoint(imgCanGet, TrackPointType.DinosaurItem, TrackPointType.DinosaurRoot);
        canGetTrackPoint2 = SingletonMonoBehaviour<TrackPointMgr>.Instance.RegistTrackPoint(imgCanGet2, TrackPointType.DinosaurItem, TrackPointType.DinosaurRoot);

        // A rarity outside these five cases leaves the background sprite as it was.
        switch (rareType)
        {
            case RareType.GENERAL:
                imgBg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, "bg-pt");
                break;
            case RareType.RARE:
                imgBg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, "bg-kldi");
                break;
            case RareType.EPIC:
                imgBg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, "bg-ss");
                break;
            case RareType.LEGEND:
                imgBg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, "bg-cs");
                break;
            case RareType.SPECIAL:
                imgBg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, "bg-ts");
                break;
        }

        Refresh();
    }

    /// <summary>
    /// Returns a TextMeshPro colour tag that is put in front of the name. RARE and unknown rarities
    /// get no tag, so their text keeps its default colour.
    /// </summary>
    string GetColorByRareType(RareType rareType)
    {
        switch (rareType)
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
        return "";
    }

    public void Refresh()
    {
        var dinId = int.Parse(id);
        var nameKey = SingletonBase<SelfAnimalData>.Instance.GetName(dinId);
        textName.text = GetColorByRareType(rareType) + SingletonBase<LanguageData>.Instance.GetText(nameKey);

        // The card is marked in use when its id matches the player's dinosaur id as a string. The
        // locked branch below reads this flag, so it must be set first.
        imgUse.SetActive(id == SingletonBase<PlayerData>.Instance.playerData.playerInfo.dinasourId.ToString());

        // An unlocked dinosaur hides every lock, price and badge element.
        if (SingletonBase<PlayerData>.Instance.IsDinosaurUnLock(dinId))
        {
            canGetTrackPoint.Show(false);
            canGetTrackPoint2.Show(false);
            imgCanGet.gameObject.SetActive(false);
            imgLock.gameObject.SetActive(false);
            textPrice.gameObject.SetActive(false);
            imgCanGet2.gameObject.SetActive(false);

        }
        else
        {
            // Stays false for Draw and for any type not handled below, so those never show the
            // can-get badges.
            var canGetReward=false;
            
            var unLockType= SingletonBase<SelfAnimalData>.Instance.GetUnLockType(int.Parse(id));
            var unLockValue = SingletonBase<SelfAnimalData>.Instance.GetUnLockValue(int.Parse(id));
            switch (unLockType)
            {
                case UnLockType.Coin:
                    // Example: with an unlock value of 500 and 600 coins, canGetReward is true and
                    // the price shows the coin sprite followed by 500.
                    canGetReward = SingletonBase<PlayerData>.Instance.Coin >= unLockValue;
                    textPrice.text = string.Format(("<sprite=\"Coin\" index=0><size=110%>{0}"), unLockValue);
                    break;
                case UnLockType.RoundDestroy:
                    canGetReward = SingletonBase<PlayerData>.Instance.playerData.playerInfo.roundDestroy >= unLockValue;
                    textPrice.text = string.Format(SingletonBase<LanguageData>.Instance.GetText("MissionDestorySingle"), unLockValue);
                    break;
                case UnLockType.Play:
                    canGetReward = SingletonBase<PlayerData>.Instance.playerData.playerInfo.play >= unLockValue;
                    textPrice.text = string.Format(SingletonBase<LanguageData>.Instance.GetText("MissionGame"), unLockValue);
                    break;
                case UnLockType.AllDestroy:
                    canGetReward = SingletonBase<PlayerData>.Instance.playerData.playerInfo.allDestroy >= unLockValue;
                    textPrice.text = string.Format(SingletonBase<LanguageData>.Instance.GetText("MissionDestoryTotal"), unLockValue);
                    break;
                case UnLockType.Score:
                    canGetReward = SingletonBase<PlayerData>.Instance.playerData.playerInfo.highScore >= unLockValue;
                    textPrice.text = string.Format(SingletonBase<LanguageData>.Instance.GetText("MissionScore"), unLockValue);
                    break;
                case UnLockType.Day:
                    canGetReward = SingletonBase<PlayerData>.Instance.playerData.playerInfo.enterDays >= unLockValue;
                    textPrice.text = string.Format(SingletonBase<LanguageData>.Instance.GetText("MissionLogin"), unLockValue);
                    break;
                case UnLockType.AD:
                    // Counts the ads watched for this one dinosaur, while the other cases read
                    // player-wide totals.
                    canGetReward = SingletonBase<PlayerData>.Instance.GetDinosaurAdCount(dinId) >= unLockValue;
                    textPrice.text = string.Format(SingletonBase<LanguageData>.Instance.GetText("MissionAD"), unLockValue);
                    break;
            }

            //检查区域解锁情况
            bool areaUnlock = dinosaurPanel.AreaUnLock(int.Parse(id));

            // The lock is turned on only when the card is not in use; otherwise it keeps its
            // previous state.
            if (!imgUse.activeSelf)
            {
                imgLock.gameObject.SetActive(true);
            }
            // Badges and track points share one rule: the card is not in use, the requirement is
            // met and the rarity area is unlocked.
            imgCanGet.gameObject.SetActive(!imgUse.gameObject.activeSelf && canGetReward && areaUnlock);
            imgCanGet2.gameObject.SetActive(!imgUse.gameObject.activeSelf && canGetReward && areaUnlock);

            canGetTrackPoint.Show(!imgUse.gameObject.activeSelf && canGetReward && areaUnlock);
            canGetTrackPoint2.Show(!imgUse.gameObject.activeSelf && canGetReward && areaUnlock);

            // Runs after the lock was turned on above, so a card in a still-locked area shows no
            // lock icon even when not in use.
            if (!areaUnlock)
            {
                imgLock.gameObject.SetActive(false);
            }


            // Draw has no case in the switch above, so its requirement text is set here instead.
            if (unLockType == UnLockType.Draw)
            {
                textPrice.text = string.Format(SingletonBase<LanguageData>.Instance.GetText("MissionDraw"));
            }
        }
    }

    public void ShowFrame(bool show)
    {
        imgFrame.SetActive(show);
        var dinId = int.Parse(id);
        // The light effect shows only on a framed, unlocked dinosaur; every other call hides it.
        if (SingletonBase<PlayerData>.Instance.IsDinosaurUnLock(dinId)&& show)
        {
            effLight.gameObject.SetActive(true);
        }
        else
        {
            effLight.gameObject.SetActive(false);
        }
    }

    public void OnItemClick()
    {
        dinosaurPanel.OnDinosaurItemClick(this);
    }

    public void PlayUnLockEffect()
    {
        effUnLock.gameObject.SetActive(true);
        // The callback given to the 1.2 s timer hides the particle object again.
        TimerMgr.StartSimpletTimer(1.2f, () =>
        {

            effUnLock.gameObject.SetActive(false);
        });
    }
}
