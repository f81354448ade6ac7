/*
 * Boot-scene loader. It initializes the ad interface, logs the first-start event, then loads
 * MainScene asynchronously while animating the loading bar. Activation is held back until the
 * displayed progress has climbed, one percent per frame, to 100.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;

public class LoadingGame : MonoBehaviour
{

    private float currentProgress;   // 当前进度
    private float targetProgress;    // 目标进度

    public LoadingPanel loadingPanel;
    private void Awake()
    {

    }
    void Start()
    {
        ADInterface.Instance.Init();
        CollectInfoEvent.SendEvent(EventType.FirstPlayGameAndStart);

        StartCoroutine(LoadingScene());
    }

    IEnumerator LoadingScene()
    {
        AsyncOperation asyncOperation = SceneManager.LoadSceneAsync("MainScene");

        // 禁止加载完毕自动跳转
        asyncOperation.allowSceneActivation = false;


        // With allowSceneActivation false, Unity stops progress at 0.9. Waiting on any higher
        // value would loop forever.
        while (asyncOperation.progress < 0.9f)
        {
            targetProgress = asyncOperation.progress * 100;
            yield return LoadProgress();
        }
        // 当加载完毕的时候(progress为0.9, 自动停止加载)
        // 设置为100
        targetProgress = 100;
        // Finishes the bar animation before activation is allowed.
        yield return LoadProgress();
        // 恢复自动跳转, 加载剩余的0.1
        asyncOperation.allowSceneActivation = true;
    }
    IEnumerator<WaitForEndOfFrame> LoadProgress()
    {
        while (currentProgress < targetProgress)
        {
            // Advances one percent per frame, so the bar never jumps even when the load is fast.
            ++currentProgress;
            float progress = currentProgress / 100;
            // Scaled so that 100 percent shows as 0.8 of the bar.
            LoadingPanel.Instance.SetProgress(progress * 0.8f);
            yield return new WaitForEndOfFrame();
        }
    }

}
