using UnityEngine;
using Xunit;

/// <summary>Issue 5: the start program's scenes through the game's own LoadingGame and GameMgr.</summary>
[Collection("Engine")]
public class StartTests
{
    static string Start(bool coroutineManagerInScene = false)
    {
        Scenes.Register();
        Engine.LoadScene(Scenes.Loading);
        // One placed in the loading scene goes with it; MainScene's timers then need another.
        if (coroutineManagerInScene) new GameObject("CoroutineManager").AddComponent<CoroutineManager>();
        Engine.Run(0.5f);
        // The loading bar fills while MainScene loads behind it.
        Assert.InRange(LoadingPanel.Instance.slider.value, 0.01f, 0.8f);
        Engine.Run(6);
        return TestEnv.Type("screen");
    }

    [Fact]
    public void TheGameStarts_ToTheMenu_AndASecondStartShowsWhatTheFirstSaved()
    {
        TestEnv.Fresh();
        string menu = Start();
        Assert.Contains("MainMenuPanel", menu);
        Assert.Contains("inputName: Player", menu);
        Assert.Contains("textCoin: 0", menu);

        SingletonBase<PlayerData>.Instance.Coin += 300;
        TestEnv.Type("type inputName Rex");
        Application.Quit();

        TestEnv.Restart();
        string again = Start(coroutineManagerInScene: true);
        Assert.Contains("inputName: Rex", again);
        Assert.Contains("textCoin: 300", again);
    }
}
