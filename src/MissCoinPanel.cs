/*
 * Shows how many coins the player missed and lets them claim the coins by watching a reward video.
 * Show turns off fog and the follow camera and raises shadow quality, and Hide puts all three
 * back. Show chains DOTween animations on a running delay, so the icon, box, tips, coin counter,
 * get button and thanks text come in one after another. OnGetClick requests the ad and hides the
 * panel straight away. The ad's success callback credits missCoin, resets it to zero and refreshes
 * the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class MissCoinPanel : BasePanel {
	/// <summary>
	/// Assigned in Init, so it points at whichever instance was initialised last.
	/// </summary>
	public static MissCoinPanel Instance;

	public RawImage rawImage;

	public GameObject imgCaiDai;

	public TextMeshProUGUI textTips;

	public GameObject btnThanks;

	bool canContinue;

	public Image iconNew;
	public CanvasGroup btnGet;
	public CanvasGroup bgTextTips;
	public CanvasGroup objCoin;
	public TextMeshProUGUI textCoin;

	public CanvasGroup objBox;
	public Image imgBoxLight;
	public Image imgLid;

	public override void Init() {
		base.Init ();
		Instance = this;
	}

    public override void Hide(){
		base.Hide ();
    	imgCaiDai.gameObject.SetActive (false);
		CameraFollow.Instance.gameObject.SetActive (true);
    	GameMgr.Instance.SetDefaultShadowQuality ();
		RenderSettings.fog = true;
    }

	public void OnBtnThankClick(){
		Hide ();
	}

	public string openType = "";

	int curId;

    public override void Show(){
		base.Show ();

		RenderSettings.fog = false;
		
		GameMgr.Instance.SetHighShadowQuality ();

		CameraFollow.Instance.gameObject.SetActive (false);
        textTips.text = string.Format(SingletonBase<LanguageData>.Instance.GetText("金币遗漏提示"),
			SingletonBase<PlayerData>.Instance.playerData.playerInfo.missCoin);
		textCoin.text = "x0";

		// The icon starts high (y 1300), enlarged and hidden. seq1 shows it at 0.25s, drops it to
		// 690 and settles it at 710, while seq2 shrinks it to 0.7 and springs it back to 1.
		iconNew.transform.localPosition = new Vector3(0, 1300, 0);
		iconNew.transform.localScale = new Vector3(2.4f, 2.3f, 1);
		iconNew.gameObject.SetActive(false);

		imgCaiDai.gameObject.SetActive (false);

		float delayTime = 0.25f;

		Sequence seq1 = DOTween.Sequence();
		seq1.Append(iconNew.transform.DOLocalMoveY(690, 0.38f).SetEase(Ease.InOutQuart));
		seq1.Append(iconNew.transform.DOLocalMoveY(710, 0.18f).SetEase(Ease.OutQuad));
		seq1.SetDelay(delayTime).OnStart(()=>{
			iconNew.gameObject.SetActive(true);
		});

		Sequence seq2 = DOTween.Sequence();
		seq2.Append(iconNew.transform.DOScale(new Vector3(0.7f, 0.7f, 1), 0.4f).SetEase(Ease.InQuad));
		seq2.Append(iconNew.transform.DOScale(new Vector3(1, 1, 1), 0.13f).SetEase(Ease.OutQuad));
		seq2.SetDelay(delayTime);

		// Moves the running delay from 0.25s to 1.25s, so the box entrance starts after the icon
		// drop.
		delayTime++;

		objBox.transform.localScale = new Vector3(0.3f, 0.3f, 1);
		objBox.transform.localPosition = new Vector3(-80, -186, 0);

		imgLid.transform.localScale = new Vector3(1, 1.08f, 1);
		
		imgBoxLight.color = new Color(1, 1, 1, 0);

		Sequence seq3 = DOTween.Sequence();
		// From() reverses the fade, so the box fades in from alpha 0 to its current alpha while it
		// jumps and squashes.
		seq3.Append(objBox.DOFade(0, 0.4f)
			.From().SetEase(Ease.OutSine));
		seq3.Join(objBox.transform.DOLocalJump(
			objBox.transform.localPosition + new Vector3(100, 50, 0), 110, 1, 0.55f));
		seq3.Join(objBox.transform.DOScale(new Vector3(1.06f, 1.12f, 1), 0.37f))
			.SetEase(Ease.InOutQuart);
		seq3.Append(objBox.transform.DOScale(new Vector3(1.16f, 0.78f, 1), 0.25f))
			.SetEase(Ease.InOutQuart);
		seq3.Append(objBox.transform.DOScale(Vector3.one, 0.14f))
			.SetEase(Ease.InOutQuart);
		seq3.AppendInterval(0.5f);
		seq3.Append(imgLid.transform.DOScale(Vector3.one, 0.3f))
			.SetEase(Ease.OutQuad);
		seq3.Join(imgBoxLight.DOFade(1, 1).SetEase(Ease.OutQuad));

		seq3.SetDelay(delayTime);

		// The light pulse loops forever, so any earlier loop is killed first; otherwise each Show
		// would stack another endless sequence.
		if(seqLight != null){
			seqLight.Kill(false);
		}

		seqLight = DOTween.Sequence();
		seqLight.Append(imgBoxLight.DOFade(0.75f, 0.6f).SetEase(Ease.OutQuad));
		seqLight.AppendInterval(0.2f);
		seqLight.Append(imgBoxLight.DOFade(1, 0.6f).SetEase(Ease.OutQuad));
		// After 3.5s the box light pulses between alpha 0.75 and 1 indefinitely.
		seqLight.SetDelay(3.5f)
			.SetLoops(-1);

		// Running delays from here: tips at 2.15s, coin group at 2.95s, get button at 4.15s,
		// thanks text at 4.15s plus ShowGetBtnDelayTime.
		delayTime += 0.9f;

		bgTextTips.DOFade(0, 0.4f)
			.From()
			.SetDelay(delayTime);

		delayTime += 0.8f;

		objCoin.DOFade(0, 0.4f)
			.From()
			.SetEase(Ease.InOutQuad)
			.SetDelay(delayTime)
			.OnComplete(()=>{
				// Once the coin group has faded in, the label counts up from x0 to missCoin over
				// 0.7s. The int cast truncates each intermediate value.
				DOTween.To((value) => {
					textCoin.text = "x"+(int)value;
				}, 0, SingletonBase<PlayerData>.Instance.playerData.playerInfo.missCoin, 0.7f);
			});
			
		delayTime += 1.2f;

		btnGet.DOFade(0, 0.4f)
			.From()
			.SetEase(Ease.InOutQuad)
			.SetDelay(delayTime);

		delayTime += BuildSetting.Instance.ShowGetBtnDelayTime;

		btnThanks.GetComponent<TextMeshProUGUI>().DOFade(0, 0.3f).From()
			.SetDelay(delayTime);

		MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.CPAD, ADSpot.MissCoinPanel_Show, null);
    }

	Sequence seqLight;

	public void OnGetClick(){
		MonoSingletonBase<AdManager>.Instance.ShowAD (ADType.RewardVideoAD, ADSpot.LostGold, (isSuccess) => {
			if (isSuccess) {
				// This bucket is only used in the analytics event, while the full missCoin is
				// credited. Under 50 gives 0 and 50–99 gives 50. Larger amounts round down to
				// hundreds, for example 275 → (int)2.75 = 2 → 200.
				int baoXiangMissCoin = 0;
				int missCoin = SingletonBase<PlayerData>.Instance.playerData.playerInfo.missCoin;
				if (missCoin < 50) {
					baoXiangMissCoin = 0;
				}
				else if (missCoin < 100) {
					baoXiangMissCoin = 50;
				}
				else {
					baoXiangMissCoin = (int)(missCoin / 100.0f) * 100;
				}
				CollectInfoEvent.SendEvent(EventType.AD_LostGold, "Number", baoXiangMissCoin.ToString(), "Item", openType);

				SingletonBase<PlayerData>.Instance.Coin += missCoin;

				AddCoinEffect.Instance.PlayCoinAdd(missCoin);

				// Zeroing after the credit keeps the same missed coins from being claimed twice.
				SingletonBase<PlayerData>.Instance.playerData.playerInfo.missCoin = 0;

				MainMenuPanel.Instance.RefreshMissCoin();
			}
		});

		// The no-ad offer opens right after the ad request, whatever the ad's outcome, when
		// payment is enabled and the player has not bought it.
		if(BuildSetting.Instance.payEnable && !SingletonBase<PlayerData>.Instance.playerData.playerInfo.getNoAd) {
			UIMgr.ShowPanel (PanelType.NoAdPanel, null);
		}

		// Hide does not wait for the ad callback. That callback works only on player data and
		// other panels' singletons.
		Hide ();
	}
}
