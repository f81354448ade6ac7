/*
 * Fills a fixed set of MissionItem children with the player's current missions. Init gathers the
 * items from itemContainer. Show refreshes them from the stored mission data and starts their
 * entrance tweens 0.11s apart.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MissionPanel : BasePanel {

	public Transform itemContainer;

	public List<MissionItem> missionItemList = new List<MissionItem> ();

	public static MissionPanel Instance;

	public override void Init() {
		Instance = this;
		base.Init ();

		Util.GetItemList<MissionItem> (itemContainer, ref missionItemList);
	}

	public override void Show(){
		base.Show ();

		Refresh ();

		float delayTime = 0;
		for (int i = 0; i < missionItemList.Count; i++) {
			missionItemList [i].Tween (delayTime);
			delayTime += 0.11f;
		}

		MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.CPAD, ADSpot.MissionPanel_Show, null);
	}

	public void Refresh(){
		MissionParam md = SingletonBase<PlayerData>.Instance.GetMissionData ();

		// Items are matched to missions by position, so the container needs at least as many items
		// as curMissionIdList. Any items past that count keep their old data.
		for (int i = 0; i < md.curMissionIdList.Count; i++) {
			int id = md.curMissionIdList [i];
			missionItemList [i].SetData (id);
		}

		MainMenuPanel.Instance.RefreshMissionRedDot ();
	}

	public override void Hide(){
		base.Hide ();
	}

}
