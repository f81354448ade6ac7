/*
 * Runs the quit-game gift dialog. Start picks the reward to show, GetGift plays a rewarded video,
 * and AdGetGiftPass grants the reward when the video succeeds. The PlayerPrefs key QuitDinosaur
 * set to 10 records that the dinosaur gift was given. Until then the offer is the first locked
 * dinosaur in DinosaurIds; afterwards it is Num coins. Fog is off while the dialog exists and is
 * turned back on in ColseButton.
 */
using UnityEngine;
using UnityEngine.UI;
public class QuitGameGiftContorl : MonoBehaviour
{

    public GameObject GetGiftMenu;
    public GameObject YesGetGiftMenu;
    public Text GiftNumTxt;
    public Text text;
    public int Num = 1500;
    /// <summary>
    /// DinosaurIds, Dinosaursprites and KLName are parallel arrays: one index picks an id, its
    /// sprite and its display name.
    /// </summary>
    public int[] DinosaurIds;
    public Sprite[] Dinosaursprites;
    public string[] KLName;
    public Sprite Baoxiang;
    public Sprite OpenBaoxiangImg;

    public Image image;
    public Image GetImage;
    void Start()
    {
        RenderSettings.fog = false;
        // GetInt returns 0 for a missing key, so a first run also takes this branch.
        if (PlayerPrefs.GetInt("QuitDinosaur") != 10)
        {
            // Only the first locked id is offered. If all of them are unlocked, the images and
            // text keep their scene values.
            for (int i = 0; i < DinosaurIds.Length; i++)
            {
                if (!SingletonBase<PlayerData>.Instance.IsDinosaurUnLock(DinosaurIds[i]))
                {
                    image.sprite = Dinosaursprites[i];
                    image.SetNativeSize();
                    image.GetComponent<QuitBaoxAni>().enabled = false;
                    // Disabling does not stop a chest animation that has already started.
                    image.GetComponent<QuitBaoxAni>().StopAllCoroutines();
                    GetImage.sprite = Dinosaursprites[i];
                    GetImage.SetNativeSize();
                    text.text = "你还有奖励"
                        + "<color=#d66074><size=25>" + KLName[i] + "</size></color>"
                        + "未领取" + "\n"
                        + "你确定要退出吗?";
                    break;
                }
            }
        }
        else
        {
            image.sprite = Baoxiang;
            image.SetNativeSize();
            image.GetComponent<QuitBaoxAni>().enabled = true;
            GetImage.sprite = OpenBaoxiangImg;
            GetImage.SetNativeSize();
        }
    }
    void Update()
    {

    }

    public void GetGift()
    {
        MonoSingletonBase<ADInterface>.Instance.SendADVideoEvent(ADType.RewardVideoAD, ADSpot.QuitGift, AdGetGiftPass);
    }

    public void AdGetGiftPass(bool res)
    {
        // A false result grants nothing and leaves both menus as they were.
        if (res)
        {
            GetGiftMenu.gameObject.SetActive(false);
            YesGetGiftMenu.gameObject.SetActive(true);
            if (PlayerPrefs.GetInt("QuitDinosaur") != 10)
            {
                string giftName = null;
                for (int i = 0; i < DinosaurIds.Length; i++)
                {
                    if (!SingletonBase<PlayerData>.Instance.IsDinosaurUnLock(DinosaurIds[i]))
                    {
                        SingletonBase<PlayerData>.Instance.UnLockDinosaur(DinosaurIds[i]);
                        // The flag is set only when a dinosaur is actually granted. If every
                        // listed dinosaur is already unlocked, the block below falls back to
                        // coins.
                        PlayerPrefs.SetInt("QuitDinosaur", 10);
                        giftName = KLName[i];
                        break;
                    }
                }

                if (PlayerPrefs.GetInt("QuitDinosaur") == 10)
                {
                    GiftNumTxt.text = "获得"
                        + "<color=#d66074><size=25>" + giftName + "</size></color>";
                }
                if (PlayerPrefs.GetInt("QuitDinosaur") != 10)
                {
                    // With the default Num of 1500 this shows "X1500" and adds 1500 coins.
                    GiftNumTxt.text = "X" + Num;
                    //金钱
                    var playerInfo = SingletonBase<PlayerData>.Instance.playerData.playerInfo;
                    SingletonBase<PlayerData>.Instance.Coin += Num;
                    TopInfoPanel.Instance.RefreshCoin();
                    if (CharacterMgr.Instance.CoinChangAction != null)
                    {
                        // The listener receives playerInfo.coin, read after the addition.
                        CharacterMgr.Instance.CoinChangAction(playerInfo.coin);
                    }
                    AddCoinEffect.Instance.PlayCoinAdd(Num);
                    SingletonBase<PlayerData>.Instance.AddCoinGiftCount();
                }
            }
            else
            {
                GiftNumTxt.text = "X" + Num;
                //金钱
                var playerInfo = SingletonBase<PlayerData>.Instance.playerData.playerInfo;
                SingletonBase<PlayerData>.Instance.Coin += Num;
                TopInfoPanel.Instance.RefreshCoin();
                if (CharacterMgr.Instance.CoinChangAction != null)
                {
                    CharacterMgr.Instance.CoinChangAction(playerInfo.coin);
                }
                AddCoinEffect.Instance.PlayCoinAdd(Num);
                SingletonBase<PlayerData>.Instance.AddCoinGiftCount();
            }
        }
    }

    public void QuitGame()
    {
        MonoSingletonBase<PlatformSetting>.Instance.ExitGame();
    }

    public void ColseButton()
    {
        gameObject.SetActive(false);
        // Restores the fog that Start turned off, just before the dialog is destroyed.
        RenderSettings.fog = true;
        Destroy(gameObject);
    }

}
