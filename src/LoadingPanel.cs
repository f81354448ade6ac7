using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LoadingPanel : BasePanel
{
    public static LoadingPanel Instance;

    
    private float curProgress;      //当前进度
    private float targetProgress;   //目标值

    public TextMeshProUGUI textProgress;
    public Slider slider;

    public GameObject copyriht;

    private void Awake()
    {
        // Instance is also set in Init, so it is valid whether Awake or Init runs first.
        Instance = this;
    }

    public override void Init()
    {
        Instance = this;

        base.Init();
        GameMgr.Instance.LoadingProgressUpdateEvent += LoadingProgressUpdateEvent;
    }

    private void Start()
    {
        copyriht.SetActive(BuildSetting.Instance.showCompanyInfo);
        BuildSetting.Instance.IsShowCopyrightEvent += ChangeCopyright;
    }

    public void LoadingProgressUpdateEvent(float curValue)
    {
        targetProgress = curValue;
    }

    /// <summary>
    /// 资源加载进度
    /// </summary>
    /// <param name="progress"></param>
    public void SetProgress(float progress)
    {
        textProgress.text = Mathf.FloorToInt(progress * 100) + "%";
        slider.value = progress;
    }

    public override void Show()
    {
        base.Show();
        curProgress = 0.8f;
        textProgress.text = Mathf.FloorToInt(curProgress * 100) + "%";
        slider.value = curProgress;
        CoroutineManager.Instance.StartCoroutine(UpdateProgress());
    }

    /// <summary>
    /// 加载进度过渡
    /// </summary>
    /// <returns></returns>
    IEnumerator UpdateProgress()
    {
        // From 0.8 this takes about one second; the last step can overshoot, as 0.995 + 0.2 × 0.05
        // = 1.005, which still displays 100%.
        while (curProgress < 1)
        {
            yield return 0;
            curProgress += 0.2f * Time.smoothDeltaTime;
            textProgress.text = Mathf.FloorToInt(curProgress * 100) + "%";
            slider.value = curProgress;
        }

        //隐藏加载
        LoadFinish();
    }

    private void LoadFinish()
    {
        Hide();

        AudioManager.Instance.PlayMusic(MusicName.Music_Menu);
        GC.Collect();

        MonoSingletonBase<AdManager>.Instance.SetReady();

        MonoSingletonBase<GuideEvent>.Instance.CheckGuide(101, true);
        // Guide 501 is tried only on the second trial round and 601 only on the third; the menu
        // refresh runs only if 501's series is unfinished and the guide is shown.
        MonoSingletonBase<GuideEvent>.Instance.CheckGuide(501, SingletonBase<PlayerData>.Instance.playerData.playerInfo.trialRoundCount == 2,
            () => { MainMenuPanel.Instance.RefreshByGuide(false); });
        MonoSingletonBase<GuideEvent>.Instance.CheckGuide(601, SingletonBase<PlayerData>.Instance.playerData.playerInfo.trialRoundCount == 3);

        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.CPAD,ADSpot.MainPanel_Show);
        Debug.Log("BuildSetting.Instance.adChannel="+BuildSetting.Instance.adChannel);
    }

    private void ChangeCopyright(bool flag)
    {
        Debug.Log("ChangeCopyright: " + flag.ToString());
        copyriht.SetActive(flag);
    }
}
