/*
 * Runs the game's main loop and round lifecycle as a scene singleton. Awake prepares the language,
 * saved player data and managers, and Start calls InitGame, which loads the player's dinosaur and
 * shows the main menu. StartGame plays an intro coroutine that ends in RealStartGame. From then on
 * Update counts the round down and calls StopGame at zero, which plays an end animation and shows
 * the game-over panel; ResetGame or StopMatch return to the menu. dinosourList and
 * dinosourInfoList share indices, with slot 0 for the player and the rest for NPCs, so InitNPCData
 * must fill the info list before LoadNPC builds the controllers.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Playables;
using VacuumShaders.CurvedWorld;

public class GameMgr : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other objects can reach this one only after that point; SetPlayerCrown
    /// also reads dinosourList through it.
    /// </summary>
    public static GameMgr Instance;

    //Game
    public GameState gameState;
    /// <summary>
    /// InitGame overwrites this from saved player info, and ReLoadCharacter sets it too, so the
    /// inspector value does not carry into play.
    /// </summary>
    public int dinasourId = 11;
    private GameObject curCharacter;
    private int _des_coinCount;
    private int _des_scoreCount;
    private string _des_scoreScale;
    private int baseScoreCount; 
    private int destroyCount;
    private int dinasourLevel = 1;

    /// <summary>
    /// Seconds left in the round. ResetData sets it to maxGamePlayTime, each Playing frame lowers
    /// it while isPlayering is true, and StopGame and StopMatch set it to 0.
    /// </summary>
    public float leftGamePlayTime;
    public int maxGamePlayTime = 120;
    public bool isPlayering;
    /// <summary>
    /// isAdDoubleCoin is true only while the double-score timer runs. isAdActiveDoubleCoin stays
    /// true after StopDoubleScore until ResetDoubleScore clears it.
    /// </summary>
    public bool isAdDoubleCoin = false;
    public bool isAdActiveDoubleCoin = false;
    public int doubleAdCoinAddCount = 0;
    
    /// <summary>
    /// TimerMgr handle for the double-score timer; 0 means no handle is held, and ResetDoubleScore
    /// checks for that before stopping it.
    /// </summary>
    long doubleCoinTimer;
    public bool isDoubleRangeCoinRadius = false;

    /// <summary>
    /// After LoadNPC, index 0 is the player's CharacterMgr and the higher indices are NPC
    /// controllers, in the same order as dinosourInfoList.
    /// </summary>
    public List<DinosaurControllerBase> dinosourList = new List<DinosaurControllerBase>();
    public List<DinosaurInfoParam> dinosourInfoList = new List<DinosaurInfoParam>();
    public LoadingPanel loadingPanel;

    /// <summary>
    /// Handle of the repeating crown timer; RealStartGame starts it and StopGame stops it.
    /// </summary>
    private long crownTimer;
    /// <summary>
    /// Raised from Update about once per second with the seconds remaining.
    /// </summary>
    public System.Action<float> PlayTimeChangeAction;
    /// <summary>
    /// InitGame invokes this with 0.5 after the character loads and with 1 when setup finishes.
    /// </summary>
    public System.Action<float> LoadingProgressUpdateEvent;
    private CurvedWorld_Controller curvedWorld;
    private PlayableDirector playableDirector;

    /// <summary>
    /// Moves the camera and the planet curvature to the values configured for a dinosaur level, but
    /// only once the state is already Playing. Camera distance comes from the current body height
    /// and the level's body scale. The four Curved World parameters are tweened from their current
    /// values over 3 seconds. Each tween's ID is killed first, so a second call replaces the
    /// running tweens instead of competing with them.
    /// </summary>
    public void SetEnvByDinasourLevel(int level)
    {

        if (this.gameState == GameState.Playing)
        {
            float height = CharacterMgr.Instance.dinosaurMove.GetBodyHeight();
            float scale = SingletonBase<DinosaurLevelData>.Instance.GetBodyScale(level);
            Vector3 cameraDistance = DataProperyTool.GetCameraDistance(height, scale);
            Vector3 cameraAngle = SingletonBase<DinosaurLevelData>.Instance.GetCameraAngle(level);

            CameraFollow.Instance.SetGameCameraDistance(cameraDistance);
            CameraFollow.Instance.curCameraParam.angle = cameraAngle;

            //加载星球
            GameObject planet = MonoSingletonBase<DropManager>.Instance.gameObject;
            // The controller is looked up on the first call and cached for later ones.
            if (curvedWorld == null)
            {
                curvedWorld = planet.GetComponent<CurvedWorld_Controller>();
            }

            DOTween.Kill("CurvedWorldX");
            DOTween.Kill("CurvedWorldZ");
            DOTween.Kill("CurvedWorldBiasX");
            DOTween.Kill("CurvedWorldBiasZ");
            float x = SingletonBase<DinosaurLevelData>.Instance.GetCurvedX(level);
            DOVirtual.Float(curvedWorld._V_CW_Bend_X, x, 3, val =>
            {
                curvedWorld._V_CW_Bend_X = val;
            }).SetId("CurvedWorldX");

            float z = SingletonBase<DinosaurLevelData>.Instance.GetCurvedZ(level);
            DOVirtual.Float(curvedWorld._V_CW_Bend_Z, z, 3, val =>
            {
                curvedWorld._V_CW_Bend_Z = val;
            }).SetId("CurvedWorldZ");

            float curvedBiasX = SingletonBase<DinosaurLevelData>.Instance.GetCurvedBiasX(level);
            DOVirtual.Float(curvedWorld._V_CW_Bias_X, curvedBiasX, 3, val =>
            {
                curvedWorld._V_CW_Bias_X = val;
            }).SetId("CurvedWorldBiasX");
         
            float curvedBiasZ = SingletonBase<DinosaurLevelData>.Instance.GetCurvedBiasZ(level);
            DOVirtual.Float(curvedWorld._V_CW_Bias_Z, curvedBiasZ, 3, val =>
            {
                curvedWorld._V_CW_Bias_Z = val;
            }).SetId("CurvedWorldBiasZ");
        }
    }


    /// <summary>
    /// Prepares persistent state before any Start runs: the language, player data with any starting
    /// coins, the first-entry and day counters, and then the atlas, mission and UI managers.
    /// </summary>
    void Awake()
    {
        Application.targetFrameRate = 30;
    
        // Auto means the build does not fix a language; the device language then decides, with
        // Chinese mapped to Chinese and everything else to English.
        if (BuildSetting.Instance.languageType == LanguageType.Auto)
        {
            SystemLanguage _systemLanguage = Application.systemLanguage;
            if (_systemLanguage == SystemLanguage.Chinese)
            {
                SingletonBase<SettingData>.Instance.Language = LanguageType.Chinese;
            }
            else
            {
                SingletonBase<SettingData>.Instance.Language = LanguageType.English;
            }
        }
        else
        {
            SingletonBase<SettingData>.Instance.Language = BuildSetting.Instance.languageType;
        }
        loadingPanel.gameObject.SetActive(true);
     
        Instance = this;
        var playerData = SingletonBase<PlayerData>.Instance;
        playerData.Init();
        // Starting coins from the SDK are granted only when its count is positive.
        if (LorbetraSdkUtil.GetInstance().addInitCoinCount > 0)
        {
            // 加减钱需要在Awake中进行 
            playerData.GiveInitCoin(LorbetraSdkUtil.GetInstance().addInitCoinCount);
        }
        // On first launch the entry time is recorded and the flag is cleared, so this branch runs
        // once per save.
        if (playerData.playerData.playerInfo.firstEnterGame)
        {
            playerData.playerData.playerInfo.firstEnterGame = false;
            playerData.playerData.playerInfo.firstEnterDate = System.DateTime.Now;
        }

        // A missing last-entry time is seeded with the current time. This keeps the cast in
        // CheckEnterDays from failing on null, and because the date then matches, this launch adds
        // no day.
        if (playerData.playerData.playerInfo.lastEnterData == null)
        {
            playerData.playerData.playerInfo.lastEnterData = System.DateTime.Now;
        }

        CheckEnterDays();

        MonoSingletonBase<AtlasManager>.Instance.Init();
        MonoSingletonBase<MissionMgr>.Instance.Init();
        UIMgr.Init();
    }

    /// <summary>
    /// 检测天数
    /// </summary>
    public void CheckEnterDays()
    {
        // Counts the calendar days on which the game is entered. enterDays grows by one only when
        // the clock has moved forward and the date differs from the stored one, and only then is
        // the stored time updated. Example: with 23:50 stored, a launch at 00:10 the next day adds
        // one, a later launch that same day adds nothing, and a clock set backwards adds nothing.
        PlayerData playerData = SingletonBase<PlayerData>.Instance;
        System.DateTime preData = (System.DateTime) playerData.playerData.playerInfo.lastEnterData;

        if (System.DateTime.Now > preData)
        {
            if (System.DateTime.Now.Date != preData.Date)
            {
                playerData.playerData.playerInfo.lastEnterData = System.DateTime.Now;
                ++playerData.playerData.playerInfo.enterDays;
            }
        }
    }
    // Use this for initialization
    void Start()
    {
        InitGame();
        CollectInfoEvent.SendTime();

    }

  
    // Update is called once per frame
    void Update()
    {
        // Escape opens the quit menu only once. The new instance is given a name so
        // GameObject.Find sees it on later presses and no second copy is made; an object called
        // UICanvas must exist in the scene.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(GameObject.Find("QuitGameMenu")==null){
                GameObject go = Instantiate(Resources.Load<GameObject>("QuitGameMenu"));
                go.name = "QuitGameMenu";
                go.transform.SetParent(GameObject.Find("UICanvas").transform,false);
            }
            Debug.Log("退出");
        }
        
        // Everything below, including the particle pool and the per-dinosaur frame updates, runs
        // only while Playing.
        if (gameState != GameState.Playing)
        {
            return;
        }

        float deltaTime = Time.deltaTime;

        if (isPlayering)
        {
            leftGamePlayTime -= deltaTime;
            if (leftGamePlayTime <= 0)
            {
                StopGame();
            }

            // playTimeCT holds the remaining time at the last notification, so the event fires
            // each time another full second has passed. Example: ResetData sets it to 121 for a
            // 120-second round. After a 0.033 s frame the time left is 119.967, the gap is 1.033,
            // so the event fires at once, and the next one fires at 118.967 or below. When
            // StopGame sets the time to 0 in this frame, a final notification with 0 usually
            // follows.
            if (playTimeCT - leftGamePlayTime >= 1)
            {
                playTimeCT = leftGamePlayTime;
                if (PlayTimeChangeAction != null)
                {
                    PlayTimeChangeAction(leftGamePlayTime);
                }
            }
        }


        GamePSPool.Instance.LateUpdateFrame(deltaTime);
        for (int i = 0; i < dinosourList.Count; ++i)
        {
            dinosourList[i].UpdateFrame();
        }
    }



    /// <summary>
    /// Builds the menu state for a session. SetRandomSortList must run first, because LoadCharacter
    /// reads spawn position 0 from the shuffled list, which is empty until a shuffle. The state
    /// stays Stop, so Update only handles Escape until RealStartGame.
    /// </summary>
    public void InitGame()
    {
        MonoSingletonBase<InitialPointMgr>.Instance.SetRandomSortList();

        gameState = GameState.Stop;
        dinasourId = SingletonBase<PlayerData>.Instance.playerData.playerInfo.dinasourId;
        LoadCharacter(dinasourId);
        if (LoadingProgressUpdateEvent != null)
        {
            LoadingProgressUpdateEvent(0.5f);
        }
        GamePSPool.Instance.Init();
        TerrainMgr.Instance.Init();
        SceneObjectsMgr.Instance.Init();
        MonoSingletonBase<DropManager>.Instance.Init();
        PlanetObjMgr.Instance.InitAllObj();
        CameraFollow.Instance.Init();
        CameraFollow.Instance.StartFollow();
        MonoSingletonBase<BulletMgr>.Instance.Init();
        ResetData();
        UIMgr.InitAllPanel();
        UIMgr.ShowPanel(PanelType.TopInfoPanel);
        UIMgr.ShowPanel(PanelType.MainMenuPanel);
        loadingPanel.Show();
        // scoreScale becomes PlayerData's unlock count; SetNPCDifficulty and InitNPCData read it
        // later.
        SingletonBase<PlayerData>.Instance.playerData.playerInfo.scoreScale = SingletonBase<PlayerData>.Instance.GetUnLockCount();
        if (LoadingProgressUpdateEvent != null)
        {
            LoadingProgressUpdateEvent(1);
        }

        // The camera is parked at spawn point 0 with the effect camera, the same setup
        // IEPlayerStartEffect repeats before the intro.
        playableDirector = CameraFollow.Instance.gameObject.GetComponent<PlayableDirector>();
        CameraFollow.Instance.transform.SetParent(MonoSingletonBase<InitialPointMgr>.Instance.GetInitialPoint(0));
        CameraFollow.Instance.SetCamera(CameraType.Effect);
    }

    //进入游戏主界面
    public void ResetData()
    {
        // playTimeCT starts one second above the full time, so the first Playing frame already
        // raises PlayTimeChangeAction.
        leftGamePlayTime = maxGamePlayTime;
        playTimeCT = maxGamePlayTime + 1;
        isPlayering = false;
    }

    /// <summary>
    /// Remaining time at the last PlayTimeChangeAction call; Update compares against it.
    /// </summary>
    float playTimeCT;
    /// <summary>
    /// Instantiates the player model as a child of this object at shuffled spawn index 0, turned
    /// -135 degrees around Y. It then adds DinosaurProp and CharacterMgr, initialises the
    /// controller with the id and stores the object for ReLoadCharacter.
    /// </summary>
    private void LoadCharacter(int id)
    {
        string prefabName = SingletonBase<SelfAnimalData>.Instance.GetPrefabName(id);
        var go = MonoSingletonBase<ResourcesManager>.Instance.LoadModel(prefabName);

        go.transform.SetParent(this.transform);
        go.transform.localPosition = MonoSingletonBase<InitialPointMgr>.Instance.GetInitialPos(0);
        go.transform.localEulerAngles = new Vector3(0, -135f, 0);
        go.AddComponent<DinosaurProp>();
        var mgr = go.AddComponent<CharacterMgr>();

        mgr.Init(id);

        curCharacter = go;
    }

    /// <summary>
    /// 重新加载角色
    /// </summary>
    /// <param name="id"></param>
    public void ReLoadCharacter(int id)
    {
        // The range-coin effect is hidden before the old model goes and re-checked after the new
        // one loads. DestroyImmediate removes the old object at once rather than at the end of the
        // frame. The camera, scene objects and terrain are then retargeted, and camera following
        // restarts.
        CharacterMgr.Instance.HideDoubleRangeCoinEff();
        DestroyImmediate(curCharacter.gameObject);
        CameraFollow.Instance.StopFollow();
        dinasourId = id;
        LoadCharacter(id);
        CharacterMgr.Instance.CheckDoubleRangeCoinEff();
        CameraFollow.Instance.SetTarger();

        SceneObjectsMgr.Instance.SetTarget();
        TerrainMgr.Instance.SetTarget();

        CameraFollow.Instance.StartFollow();
    }


    public void StartGame()
    {
        // The round begins through the intro coroutine; the state becomes Playing only at its end,
        // in RealStartGame.
        StartCoroutine(IEPlayerStartEffect());
        AudioManager.Instance.PlayMusic(MusicName.Music_Play);
        int playCount = SingletonBase<PlayerData>.Instance.playerData.playerInfo.play;
        CollectInfoEvent.SendEvent(EventType.Game,"playCount",playCount.ToString());
    }

    /// <summary>
    /// Runs at the end of the intro. It sets Playing before calling SetEnvByDinasourLevel, which
    /// ignores calls in any other state, and then starts every dinosaur moving.
    /// </summary>
    void RealStartGame()
    {
        DirectionInput.Instance.enableTouch = true;
        isPlayering = true;
        gameState = GameState.Playing;
        int levelEnv = 1;
        SetEnvByDinasourLevel(levelEnv);

        for (int i = 0; i < dinosourList.Count; ++i)
        {
            dinosourList[i].StartMove();
        }

        //检测道具的移动显示
        PlanetObjMgr.Instance.CheckShowMoveObject();

        //引导 领取第一个道具
        if (SingletonBase<PlayerData>.Instance.IsFinishSeriesGuide(2) == true)
        {
            // The prop refresh runs only once guide step 2 is reported finished.
            PlanetObjMgr.Instance.DelayRefreshPropItem();
        }
        
        // Crown holder is refreshed first after 1 second, then every 3 seconds (the 1-second wait
        // plus the 2-second interval), effectively for the whole round; StopGame stops this timer.
        crownTimer = TimerMgr.StartIntervalRepeatTimer(1f, 2f, int.MaxValue, null, SetPlayerCrown);
    }


    /// <summary>
    /// Aborts a match, including one still in its intro. StopAllCoroutines ends
    /// IEPlayerStartEffect, the camera tweens and timeline are stopped, and the state returns to
    /// Stop. NPCs are reset and then destroyed by DestroyDinosour, which also empties both lists,
    /// so the next match needs InitNPCData and LoadNPC again.
    /// </summary>
    public void StopMatch()
    {
        StopAllCoroutines();
        CameraFollow.Instance.transform.DOKill();
        playableDirector.Stop();
        gameState = GameState.Stop;
        leftGamePlayTime = 0;
        DirectionInput.Instance.enableTouch = false;
        TopInfoPanel.Instance.GameOverHandle();
        ResetData();

        for (int i = 1; i < dinosourList.Count; ++i) //所有电脑复位到初始点
        {
            dinosourList[i].Reset();
        }
        CameraFollow.Instance.SetCamera(CameraType.MainPanel, true);
        AudioManager.Instance.PlayMusic(MusicName.Music_Menu);
        isDoubleRangeCoinRadius = false;

        DestroyDinosour();
        ResetDoubleScore();
     
        // tRewind is started by name after StopAllCoroutines, so that call does not cancel it.
        StartCoroutine("tRewind");
    }

    /// <summary>
    /// Flattens the planet. Running curvature tweens are killed so they cannot overwrite the zeros;
    /// bias is cleared now and bend at the end of the frame.
    /// </summary>
    public IEnumerator tRewind()
    {
        GameObject planet = MonoSingletonBase<DropManager>.Instance.gameObject;
        CurvedWorld_Controller curvedWorld =
            planet.GetComponent<CurvedWorld_Controller>();
        DOTween.Kill("CurvedWorldX");
        DOTween.Kill("CurvedWorldZ");
        DOTween.Kill("CurvedWorldBiasX");
        DOTween.Kill("CurvedWorldBiasZ");
        curvedWorld._V_CW_Bias_X = 0;
        curvedWorld._V_CW_Bias_Z = 0;
        yield return new WaitForEndOfFrame();
        curvedWorld._V_CW_Bend_X = 0;
        curvedWorld._V_CW_Bend_Z = 0;
    }

    /// <summary>
    /// Intro sequence of about 12.9 to 13.3 seconds: 2.1 s of timeline, a 4.6 to 5 s camera sway
    /// while the match panel shows, 3.2 s before the in-game UI starts, then 3 s before gameplay.
    /// NPCs are created first, so InitNPCData must already have filled dinosourInfoList.
    /// </summary>
    IEnumerator IEPlayerStartEffect()
    {
        LoadNPC();
   
        CameraFollow.Instance.transform.SetParent(MonoSingletonBase<InitialPointMgr>.Instance.GetInitialPoint(0));
        CameraFollow.Instance.SetCamera(CameraType.Effect);

        //计时器
        playableDirector = CameraFollow.Instance.gameObject.GetComponent<PlayableDirector>();
        playableDirector.Play();

        //玩家舔地球动画
        yield return new WaitForSeconds(2.1f);

        playableDirector.Pause();
        UIMgr.ShowPanel(PanelType.MatchPanel, "");

        //旋转镜头
        float randomTime = Random.Range(4.6f, 5f);
        // The sway turns 30 degrees in half the time, then back 30 degrees in the other half; the
        // DOKill after the wait stops any rotation still running.
        CameraFollow.Instance.transform.DORotate(new Vector3(0, 30, 0), randomTime / 2, RotateMode.Fast)
            .SetRelative()
            .OnComplete(() =>
            {
                CameraFollow.Instance.transform.DORotate(new Vector3(0, -30, 0), randomTime / 2, RotateMode.Fast)
                    .SetRelative();
            });
        yield return new WaitForSeconds(randomTime);
        CameraFollow.Instance.transform.DOKill();
        playableDirector.Play();

        UIMgr.HidePanel(PanelType.MatchPanel);
        
        //暗角
        yield return new WaitForSeconds(3.2f);
        GameUIPanel.Instance.StartGameHandle();
        TopInfoPanel.Instance.StartGameHandle();
        
        //进入游戏UI
        yield return new WaitForSeconds(3);
       
        //切换镜头
        CameraFollow.Instance.SetCamera(CameraType.GamePlay);
        RealStartGame();
        // The camera is detached from the spawn point only after gameplay has started.
        CameraFollow.Instance.transform.SetParent(null);
    }

    /// <summary>
    /// Ends a round that ran out of time. It adds one to the trial-round count and to
    /// maxStrengthADCount, stops input and movement, hides the game UI and starts the end
    /// coroutine. Coins missed this round are added to missCoin, the remaining dropped coins are
    /// recycled, and the crown timer stops.
    /// </summary>
    public void StopGame()
    {
        gameState = GameState.Stop;
        leftGamePlayTime = 0;
        isPlayering = false;

        SingletonBase<PlayerData>.Instance.playerData.playerInfo.trialRoundCount += 1;

        SingletonBase<PlayerData>.Instance.playerData.playerInfo.maxStrengthADCount = SingletonBase<PlayerData>.Instance.playerData.playerInfo.maxStrengthADCount + 1;

        DirectionInput.Instance.enableTouch = false;
        for (int i = 0; i < dinosourList.Count; ++i)
        {
            dinosourList[i].StopMove();
        }
        UIMgr.HidePanel(PanelType.GameUIPanel);
        StartCoroutine(IEPlayerGameEnd());
        //统计玩家丢失的金币数
        Debug.LogError("未收集的金币数量");
        Debug.LogError(MonoSingletonBase<DropManager>.Instance.GetMissCoinCount());
        SingletonBase<PlayerData>.Instance.playerData.playerInfo.missCoin += MonoSingletonBase<DropManager>.Instance.GetMissCoinCount();
        // missCoin is capped at 1000; for example, 950 plus 80 missed coins gives 1030, which is
        // cut to 1000.
        if (SingletonBase<PlayerData>.Instance.playerData.playerInfo.missCoin > 1000)
        {
            SingletonBase<PlayerData>.Instance.playerData.playerInfo.missCoin = 1000;
        }


        MonoSingletonBase<DropManager>.Instance.RecycleAllCoin();

        TimerMgr.StopTimer(crownTimer);

    }



    /// <summary>
    /// Ending animation. Level tweens are killed so they cannot overwrite it, then both bend axes
    /// go linearly from 0 to -25 over 3 s with bias held at 0. After a further 0.5 s the planet is
    /// flattened and the game-over panel appears; the red-packet step runs only when the build
    /// enables showRedGift.
    /// </summary>
    IEnumerator IEPlayerGameEnd()
    {
        CameraFollow.Instance.SetCamera(CameraType.GameEndEffect);

        GameObject planet = MonoSingletonBase<DropManager>.Instance.gameObject;
        CurvedWorld_Controller curvedWorld = planet.GetComponent<CurvedWorld_Controller>();
        DOTween.Kill("CurvedWorldX");
        DOTween.Kill("CurvedWorldZ");
        DOTween.Kill("CurvedWorldBiasX");
        DOTween.Kill("CurvedWorldBiasZ");
        Tweener t = DOVirtual.Float(0, -25, 3, val =>
            {
                curvedWorld._V_CW_Bend_X = val;
                curvedWorld._V_CW_Bend_Z = val;
            }).SetEase(Ease.Linear);
        curvedWorld._V_CW_Bias_X = 0;
        curvedWorld._V_CW_Bias_Z = 0;
        yield return t.WaitForCompletion();
        yield return new WaitForSeconds(0.5f);
        curvedWorld._V_CW_Bend_X = 0;
        curvedWorld._V_CW_Bend_Z = 0;
        UIMgr.ShowPanel(PanelType.GameOverPanel);
        if (BuildSetting.Instance.showRedGift == true) //根据配置 分红宝箱红包次奥
        {
            GlobalVariableInfor.isWin = true;

            StartCoroutine(DelayTrigger()); //红包
        }
    }

    /// <summary>
    /// Half a second after the game-over panel, this spawns the red-packet canvas, rolls for a
    /// bonus card, and adds one to each of two PlayerPrefs counters: completed red packets and
    /// completed games.
    /// </summary>
    IEnumerator DelayTrigger()
    {
        yield return new WaitForSeconds(.5f);
        Instantiate(Resources.Load<GameObject>("RedPacketCanvas"));

        RandomGetBonusCard(); //检测是否需要 获得卡牌

        int curCompleteRedPacketCount = GlobalVariableInfor.GetCompleteRedPacketCount();

        PlayerPrefs.SetInt(GlobalVariableInfor.CompleteRedPacketCount, ++curCompleteRedPacketCount);


        int completeNumber = GlobalVariableInfor.GetCompleteNumber(); //游戏已完成场次

        PlayerPrefs.SetInt(GlobalVariableInfor.CompleteNumberKey, ++completeNumber);
    }

    void RandomGetBonusCard()
    {
        // Random.Range with ints excludes the upper bound, so cardNumber runs from 0 to 100. With
        // a probability setting of 30, for example, 31 of the 101 outcomes open the card canvas.
        int cardNumber = Random.Range(0, 101);
        Debug.LogError("随机获得分红卡牌数字 " + cardNumber);
        if (cardNumber <= GlobalVariableInfor.RandomGetBonusCardProb)
        {
            //进入卡牌界面
            GlobalVariableInfor.isRandomGetBonusCard = true;
            Instantiate(Resources.Load<GameObject>("CardCanvas"));
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Returns to the menu after a finished round. Spawn points are reshuffled, and Reset is then
    /// called on every dinosaur, including the player at index 0, before the NPCs are destroyed.
    /// Double score, props and moving objects are reset as well.
    /// </summary>
    public void ResetGame()
    {
        MonoSingletonBase<InitialPointMgr>.Instance.SetRandomSortList();
        TopInfoPanel.Instance.GameOverHandle();
        ResetData();

        for (int i = 0; i < dinosourList.Count; ++i) //所有电脑复位到初始点
        {
            dinosourList[i].Reset();
        }
        PlanetObjMgr.Instance.ResetAllReborn();
        CameraFollow.Instance.SetCamera(CameraType.MainPanel, true);
        AudioManager.Instance.PlayMusic(MusicName.Music_Menu);
        isDoubleRangeCoinRadius = false;

        DestroyDinosour();
        ResetDoubleScore();
        PlanetObjMgr.Instance.ResetAllPropItem();
        PlanetObjMgr.Instance.ResetMoveObject();
    }

    /// <summary>
    /// The loop starts at 1 so the player's model at index 0 survives. Both lists are then cleared
    /// and stay empty until InitNPCData and LoadNPC rebuild them.
    /// </summary>
    void DestroyDinosour()//销毁NPC
    {
        for (int i = 1; i < dinosourList.Count; ++i)
        {
            Destroy(dinosourList[i].gameObject);
        }
        dinosourList.Clear();
        dinosourInfoList.Clear();
    }

    /// <summary>
    /// A trial dinosaur is swapped back to the owned one and the ad strengthen trial flag is
    /// cleared before player and setting data are written, so neither is saved.
    /// </summary>
    void OnApplicationQuit()
    {
        var playerData = SingletonBase<PlayerData>.Instance.playerData;
        if (playerData != null && playerData.playerInfo.onTrial == true)
        {
            playerData.playerInfo.dinasourId = playerData.playerInfo.realDinasourId;
            playerData.playerInfo.onTrial = false;
        }


        if (playerData != null && playerData.playerInfo.adTryStrengthen == true)
        {
            playerData.playerInfo.adTryStrengthen = false;
        }
        CollectInfoEvent.SetLoginTime();
        SingletonBase<PlayerData>.Instance.SaveData();
        SingletonBase<SettingData>.Instance.SaveData();
    }

    void OnApplicationPause(bool isPuase)
    {
        // Data is saved only when the app goes to the background; resuming does nothing here.
        if (isPuase)
        {
            CollectInfoEvent.SetLoginTime();
            SingletonBase<PlayerData>.Instance.SaveData();
            SingletonBase<SettingData>.Instance.SaveData();
            CollectInfoEvent.lastRecordTime = Time.timeSinceLevelLoad;
            
        }
    }

    /// <summary>
    /// These two presets switch shadows between very high, close-fit, hard-and-soft shadows and
    /// medium, stable-fit, hard-only shadows.
    /// </summary>
    public void SetHighShadowQuality()
    {
        QualitySettings.shadowResolution = ShadowResolution.VeryHigh;
        QualitySettings.shadowProjection = ShadowProjection.CloseFit;
        QualitySettings.shadows = ShadowQuality.All;
    }

    public void SetDefaultShadowQuality()
    {
        QualitySettings.shadowResolution = ShadowResolution.Medium;
        QualitySettings.shadowProjection = ShadowProjection.StableFit;
        QualitySettings.shadows = ShadowQuality.HardOnly;
    }

    /// <summary>
    /// Turns on doubled score for BuildSetting's doubleCoinTime. When the timer fires,
    /// StopDoubleScore clears isAdDoubleCoin and hides the indicator.
    /// </summary>
    public void StartDoubleScore()
    {
        isAdDoubleCoin = true;
        isAdActiveDoubleCoin = true;
        doubleCoinTimer = TimerMgr.StartSimpletTimer(BuildSetting.Instance.doubleCoinTime, StopDoubleScore);
        TopInfoPanel.Instance.ShowDoubleScore();
    }

    public void StopDoubleScore()
    {
        isAdDoubleCoin = false;
        TimerMgr.StopTimer(doubleCoinTimer);
        doubleCoinTimer = 0;
        TopInfoPanel.Instance.HideDoubleScore();
    }

    /// <summary>
    /// Full reset used by StopMatch and ResetGame. It clears both flags and the add count, and
    /// stops the timer only if a handle is held.
    /// </summary>
    public void ResetDoubleScore()
    {
        isAdDoubleCoin = false;
        isAdActiveDoubleCoin = false;
        doubleAdCoinAddCount = 0;
        TopInfoPanel.Instance.HideDoubleScore();
        if (doubleCoinTimer != 0)
        {
            TimerMgr.StopTimer(doubleCoinTimer);
            doubleCoinTimer = 0;
        }
    }

    /// <summary>
    /// Builds the info list for one match. Entry 0 is the player and entries 1 to 7 are NPCs whose
    /// ctlId and initialIndex equal their list index, so LoadNPC places each on the matching
    /// shuffled spawn point. Colours are drawn without replacement from ten indices, so the eight
    /// participants get distinct colours. Difficulty is assigned before each NPC copies the
    /// player's scoreScale.
    /// </summary>
    public void InitNPCData()
    {
        dinosourInfoList.Clear();
        SingletonBase<SelfAnimalData>.Instance
            .RefreshNpcIdList();

        List<int> tempColorIndexList = new List<int>();
        for (int i = 0; i < 10; ++i)
        {
            tempColorIndexList.Add(i);
        }

        //玩家数据
        var playerInfo = SingletonBase<PlayerData>.Instance.playerData.playerInfo;

        //玩家
        DinosaurInfoParam info = new DinosaurInfoParam();
        info.ctlId = 0;
        info.dinosourId = playerInfo.dinasourId;
        info.nickName = playerInfo.nickName;
        info.initialIndex = 0;

        info.colorId = tempColorIndexList[Random.Range(0, tempColorIndexList.Count)];
        tempColorIndexList.Remove(info.colorId);

        dinosourInfoList.Add(info);


        List<string> tempNameList = new List<string>();
        int npcCount = 7;

        for (int i = 1; i <= npcCount; ++i)
        {
            DinosaurInfoParam npcInfo = new DinosaurInfoParam();
            npcInfo.ctlId = i;
            npcInfo.dinosourId = SingletonBase<SelfAnimalData>.Instance.GetRandomNpcId();
            
            // The names already picked are passed in, and each new name is recorded after it is
            // drawn.
            string nickName = SingletonBase<AINameData>.Instance.GetRandomName(tempNameList);
            tempNameList.Add(nickName);
            npcInfo.nickName = nickName;

            npcInfo.initialIndex = i;

            npcInfo.colorId = tempColorIndexList[Random.Range(0, tempColorIndexList.Count)];
            tempColorIndexList.Remove(npcInfo.colorId);

            dinosourInfoList.Add(npcInfo);
        }
        SetNPCDifficulty();

        for (int i = 1; i <= npcCount; ++i)
        {
            dinosourInfoList[i].scoreScale = playerInfo.scoreScale;
        }
    }

    /// <summary>
    /// diffCountList[i] is how many NPCs get difficulty type i, assigned in order from entry 1.
    /// Example: [3, 2, 2] makes NPCs 1 to 3 type 0, NPCs 4 to 5 type 1 and NPCs 6 to 7 type 2. The
    /// counts must not sum above 7, because the list ends at entry 7; NPCs past the sum keep the
    /// default difficulty.
    /// </summary>
    void SetNPCDifficulty()
    {
        int[] diffCountList = DataProperyTool.GetNPCDifficulty(
            SingletonBase<PlayerData>.Instance.playerData.playerInfo.scoreScale
        );//获取 NPC 难度配置 对应的数量
        int infoIndex = 1;

        for (int i = 0; i < diffCountList.Length; ++i)
        {
            int diffCount = diffCountList[i];
            NPCDifficultyType difficultyType = (NPCDifficultyType) i;
            for (int j = 0; j < diffCount; ++j)
            {
                dinosourInfoList[infoIndex].difficultyType = difficultyType;
                ++infoIndex;
            }
        }
    }

    /// <summary>
    /// Rebuilds dinosourList from dinosourInfoList. It reuses the existing player controller at
    /// index 0 and instantiates each NPC at its spawn index, so at least eight spawn points must be
    /// registered.
    /// </summary>
    public void LoadNPC() //加载 玩家 和 NPC模型
    {
        dinosourList.Clear();
        CharacterMgr.Instance.infoData = dinosourInfoList[0];//角色数据生成
        dinosourList.Add(CharacterMgr.Instance);
        for (int i = 1; i < dinosourInfoList.Count; ++i)
        {
            DinosaurInfoParam infoData = dinosourInfoList[i];

            string prefabName = SingletonBase<SelfAnimalData>.Instance.GetPrefabName(infoData.dinosourId);
            var go = MonoSingletonBase<ResourcesManager>.Instance.LoadModel(prefabName);

            go.transform.SetParent(this.transform);
            go.transform.localPosition =
                MonoSingletonBase<InitialPointMgr>.Instance.GetInitialPos(infoData.initialIndex);
            go.transform.localEulerAngles = new Vector3(0, -135f, 0);
         
            go.AddComponent<DinosaurProp>();
            var controller = go.AddComponent<NpcController>();
            controller.infoData = dinosourInfoList[i];
            controller.Init(infoData.dinosourId);
            dinosourList.Add(controller);
        }
    }

    /// <summary>
    /// Ranks on a sorted copy, so the order of dinosourList is left untouched, and the highest
    /// ScoreCount is rank 1. A dinosaur not in the list gets 0, and ties have no fixed order
    /// because List.Sort is unstable.
    /// </summary>
    public int GetCurRank(DinosaurControllerBase dinosaur)
    {
        List<DinosaurControllerBase> tempDinosourList = new List<DinosaurControllerBase>();
        tempDinosourList.AddRange(dinosourList);
        tempDinosourList.Sort((a, b) => b.ScoreCount.CompareTo(a.ScoreCount));
        return tempDinosourList.IndexOf(dinosaur) + 1;

    }


    /// <summary>
    /// Gives the crown to the top scorer and removes it from everyone else. The list must not be
    /// empty, which holds once LoadNPC has added the player; on a tie, one of the leaders is picked
    /// arbitrarily.
    /// </summary>
    private void SetPlayerCrown()
    {
        var sortedList = new List<DinosaurControllerBase>(Instance.dinosourList);
        sortedList.Sort((a, b) => b.ScoreCount.CompareTo(a.ScoreCount));
        sortedList[0].SetCrown(true);
        for (int i = 1; i < sortedList.Count; ++i)
            sortedList[i].SetCrown(false);
    }

   
    public void GamePause()
    {
    }

    public void GameResume()
    {
      
    }
}
