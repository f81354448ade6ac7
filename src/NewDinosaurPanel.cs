/*
 * Shows a newly unlocked dinosaur model. Show(object) takes the dinosaur id, loads the model,
 * turns off fog and the follow camera, and raises shadow quality. Timers then show the confetti at
 * 0.45s and the continue prompt at 1s. The coin reward ad button appears only when the CoinReward
 * spot is enabled. Otherwise the big continue button shows and the small one hides after 2.5s.
 * Calling SetCaiDai before Show decides whether the confetti appears and whether Hide turns fog
 * back on.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class NewDinosaurPanel : BasePanel {

	public static NewDinosaurPanel Instance;

	public ShowDinosaurModel showDinasour;

	public RawImage rawImage;

	public Image imgContinue;

	public GameObject imgCaiDai;

	public GameObject coinRewadBtnGo;
	public GameObject continueBigBtnGo;
	public GameObject continueSmallBtnGo;
	/// <summary>
	/// Stays false until the 1s timer fires, so OnContinueClick ignores taps during the reveal.
	/// </summary>
	bool canContinue;

	bool showCaiDai = true;

	int id;

	public override void Init() {
		base.Init ();
		Instance = this;
	}

	public override void Show(){
		base.Show ();
	}

    public override void Hide(){
		base.Hide ();
		imgContinue.gameObject.SetActive (false);
    	imgCaiDai.gameObject.SetActive (false);
    	GameMgr.Instance.SetDefaultShadowQuality ();
		CameraFollow.Instance.gameObject.SetActive (true);

		// Fog is turned back on only when confetti was allowed. The flag then resets to true, so
		// the next showing has confetti unless SetCaiDai is called again.
		if (showCaiDai) {
			RenderSettings.fog = true;
		}
		showCaiDai = true;
    }

    public override void Show(object param){
		base.Show (param);
		// A null parameter stops after base.Show, with no model, effects or ads.
		if(param == null) {
			return;
		}
		RenderSettings.fog = false;

		canContinue = false;
		// The parameter has to be a boxed int; any other type makes this cast throw.
		id = (int)param;
		GameMgr.Instance.SetHighShadowQuality ();
		showDinasour.LoadModel (id);
		TimerMgr.StartSimpletTimer (1.0f, () => {
			imgContinue.gameObject.SetActive (true);
			canContinue = true;
		});

		TimerMgr.StartSimpletTimer (0.45f, () => {
			if(showCaiDai) {
				imgCaiDai.gameObject.SetActive (true);
			}
		});

		CameraFollow.Instance.gameObject.SetActive (false);
        bool enable = MonoSingletonBase<AdManager>.Instance.IsEanble(ADSpot.CoinReward);
        coinRewadBtnGo.SetActive(enable);
		continueBigBtnGo.SetActive(!enable);
		if(!enable) {
			TimerMgr.StartSimpletTimer(2.5f, () => {
				continueSmallBtnGo.SetActive(false);
			});
		}
		
		MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.CPAD, ADSpot.NewDinasourPanel_Show, null);

		CollectInfoEvent.SendEvent(EventType.Ui_New);
    }

	public void SetCaiDai(bool show) {
		showCaiDai = show;
	}

	public void OnContinueClick(){
		if (canContinue) {
			UIMgr.HidePanel (PanelType.NewDinosaurPanel);

			if (BuildSetting.Instance.adChannel == AdChannelsType.OPPO) {
				MonoSingletonBase<ADInterface>.Instance.SendADEvent(ADType.SceneVideoAD, ADSpot.NewDinosaur);
			}
			// Dinosaurs of SPECIAL rarity skip the unlock effect and only refresh the top score
			// scale.
			if (SingletonBase<SelfAnimalData>.Instance.GetRareType (id) != RareType.SPECIAL) {
				DinosaurPanel.Instance.PlayUnLockEffect();
			}else{
				TopInfoPanel.Instance.RefreshScoreScale ();
			}
		}
	}

    public void CoinRewardClick() {
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.RewardVideoAD, ADSpot.CoinReward, CoinRewardCallback);

		if(BuildSetting.Instance.payEnable && !SingletonBase<PlayerData>.Instance.playerData.playerInfo.getNoAd) {
			UIMgr.ShowPanel (PanelType.NoAdPanel, null);
		}
	}

    void CoinRewardCallback(bool isSucess) {
		Debug.Log("CoinRewardCallback " + isSucess);
		if(!isSucess) {
			return;
		}
		PlayerInfoParam playerInfo = SingletonBase<PlayerData>.Instance.playerData.playerInfo;
		// Credits the configured reward, then swaps the buttons so the reward button is gone and
		// only the big continue remains.
		SingletonBase<PlayerData>.Instance.Coin += BuildSetting.Instance.coinRewardCount;
		AddCoinEffect.Instance.PlayCoinAdd(BuildSetting.Instance.coinRewardCount);

        coinRewadBtnGo.SetActive(false);
        continueSmallBtnGo.SetActive(false);
        continueBigBtnGo.SetActive(true);
        TopInfoPanel.Instance.RefreshCoin ();
		// playerInfo.coin is read after the credit, so coin_left includes the reward.
		CollectInfoEvent.SendEvent(EventType.gt_get_coins, "coin_num", BuildSetting.Instance.coinRewardCount.ToString(), "method","新恐龙金币奖励", "coin_left", playerInfo.coin.ToString());
    }
}
