/*
 * Drives the in-game top bar: the coin and score counters, the score multiplier label, the
 * countdown timer and several pooled pop-up effects. Init reads starting values from PlayerData
 * and GameMgr and subscribes to their change events. BindAction then routes CharacterMgr's coin,
 * score and multiplier callbacks here and drops the PlayerData coin subscription, and UnbindAction
 * reverses both. Counter updates run through coroutines that tween the shown number up from the
 * last shown value and run again if the target moved in the meantime. Floating texts and flying
 * coins are spawned from, and returned to, the GamePSPool spawn pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public class TopInfoPanel : BasePanel
{
    /// <summary>
    /// Resting size that the multiplier and coin texts settle back to after each pulse, which first
    /// grows them to 1.3.
    /// </summary>
    public const float scale = 0.91f;
    public static TopInfoPanel Instance;
    public TMPro.TextMeshProUGUI textCoin;
    public TMPro.TextMeshProUGUI textScore;
    public Text textScoreScale;
    public GameObject btnSetting;
    public GameObject timer;
    public Image imgSecondBg;
    public TMPro.TextMeshProUGUI textSecond;
    public TMPro.TextMeshProUGUI textTime;
    public Image imgTimeFill;
    public Image imgTimeBg;
    /// <summary>
    /// Last value written to the coin text; the next count-up tween starts from here.
    /// </summary>
    private int oldCoinCount = 0;
    private int oldScoreCount = 0; 
    private PathologicalGames.SpawnPool psPool;
    public ParticleSystem effUnLock;
    public GameObject doubleScoreGO;
    private int curScore;
    /// <summary>
    /// True while a score count-up coroutine runs; further changes in that time only update
    /// curScore.
    /// </summary>
    private bool isPlayeScore = false;
    private int curCoin;
    private bool isPlayeCoin = false;
    public ParticleSystem coinEff;
    public Transform imgCoinTrans;

    /// <summary>
    /// Moves the unlock particle from a world position to the multiplier label over 1.2 s; the
    /// label is refreshed from CharacterMgr and pulsed only on arrival, so the new value appears as
    /// the particle lands.
    /// </summary>
    public void PlayUnLockEffect(Vector3 targetPos)
    {
        effUnLock.transform.position = targetPos;
        effUnLock.gameObject.SetActive(true);
        effUnLock.transform.DOMove(textScoreScale.transform.position, 1.2f).OnComplete(() =>
        {
            effUnLock.gameObject.SetActive(false);
            RefreshScoreScale();
            Sequence seq = DOTween.Sequence();
            seq.Append(textScoreScale.transform.DOScale(1.3f, 0.1f));
            seq.Append(textScoreScale.transform.DOScale(scale, 0.3f));
        });
    }
    public void RefreshScoreScale()
    {
        textScoreScale.text = "X" + CharacterMgr.Instance.ScoreScale;
    }
    /// <summary>
    /// Same flight as PlayUnLockEffect but faster (0.18 s) and aimed at the coin text; on arrival
    /// it shows doubleScoreGO and pulses the coin text.
    /// </summary>
    public void DoubleScoreScaleEffect(Vector3 targetPos)
    {
        effUnLock.transform.position = targetPos;
        effUnLock.gameObject.SetActive(true);
        effUnLock.transform.DOMove(textCoin.transform.position, 0.18f).OnComplete(() =>
        {
            effUnLock.gameObject.SetActive(false);
            doubleScoreGO.SetActive(true);
            Sequence seq = DOTween.Sequence();
            seq.Append(textCoin.transform.DOScale(1.3f, 0.1f));
            seq.Append(textCoin.transform.DOScale(scale, 0.3f));
        });
    }    

    public override void Init()
    {
        Instance = this;
        base.Init();
        if (Instance==null)
        {
            Instance = this;
        }
        GameMgr gameMgr = GameMgr.Instance;
        // A pool named GamePSPool must be registered with PoolManager before Init runs; every
        // effect spawned in this class comes from it.
        psPool = PoolManager.Pools["GamePSPool"];
        PlayerInfoParam playerInfoParam = SingletonBase<PlayerData>.Instance.playerData.playerInfo;
        textTime.text = gameMgr.maxGamePlayTime.ToString();
        textCoin.text = SingletonBase<PlayerData>.Instance.Coin.ToString();
        oldCoinCount = SingletonBase<PlayerData>.Instance.Coin;
        textScore.text = playerInfoParam.highScore.ToString();
        oldScoreCount = playerInfoParam.highScore;
        textScoreScale.text = "X" + playerInfoParam.scoreScale;

        // Both subscriptions are made here; BindAction and UnbindAction later remove and re-add
        // only the PlayerData coin one.
        GameMgr.Instance.PlayTimeChangeAction += PlayTimeChange;
        SingletonBase<PlayerData>.Instance.CoinChange += CoinChange;
        coinEff.gameObject.SetActive(false);
    }
    /// <summary>
    /// Does nothing when no CharacterMgr instance exists, which leaves the PlayerData coin
    /// subscription in place. While bound, coin updates arrive only through CharacterMgr.
    /// </summary>
    public void BindAction()
    {
        if (CharacterMgr.Instance==null)
        {
            return;
        }
        // Plain assignment, not +=, so any handler CharacterMgr held before is replaced.
        CharacterMgr.Instance.CoinChangAction = CoinChange;
        CharacterMgr.Instance.ScoreChangeAction = ScoreChange;
        CharacterMgr.Instance.ScoreScaleChangeAction = ScoreScaleChange;
        SingletonBase<PlayerData>.Instance.CoinChange -= CoinChange;
    }
    /// <summary>
    /// Pairs with BindAction: it clears the three callbacks and re-subscribes to PlayerData, which
    /// returns coin updates to the state Init set up.
    /// </summary>
    public void UnbindAction()
    {
        if (CharacterMgr.Instance==null)
        {
            return;
        }
        CharacterMgr.Instance.CoinChangAction = null;
        CharacterMgr.Instance.ScoreChangeAction = null;
        CharacterMgr.Instance.ScoreScaleChangeAction = null;
        SingletonBase<PlayerData>.Instance.CoinChange += CoinChange;
    }
    public void PlayTimeChange(float playTime)
    {
        // playTime is the time left, floored, so with maxGamePlayTime 60 and playTime 45.7,
        // leftPlayTime is 45 and the fill amount is 45/60 = 0.75, falling from the 1 set at the start.
        int leftPlayTime = Mathf.FloorToInt(playTime);
        textTime.text = Mathf.FloorToInt(playTime).ToString();
        imgTimeFill.fillAmount = leftPlayTime * 1f / GameMgr.Instance.maxGamePlayTime;
        if (leftPlayTime == 45)
        {
            //闹钟动画
            imgTimeBg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, "icon-daojishi-h");
        }
        // Pulses on every update while at most 45 seconds are left, and a new sequence starts
        // each time.
        if (leftPlayTime <= 45)
        {
            Sequence seq = DOTween.Sequence();
            seq.Append(imgTimeBg.transform.DOScale(new Vector3(1.5f, 1.5f, 1f), 0.1f));
            seq.Append(imgTimeBg.transform.DOScale(Vector3.one, 0.3f));
        }
    }
    /// <summary>
    /// Each From() tween starts its element 200 units above its current local Y and eases it back
    /// down; because they are appended, the coin box, score box and settings button drop in one
    /// after another, about 0.63 s in total.
    /// </summary>
    public void ShowUIAnim()
    {
        Sequence seq = DOTween.Sequence();
        seq.Append(textCoin.transform.parent.gameObject.transform.DOLocalMoveY(200, 0.2f).SetEase(Ease.OutQuad).From());
        seq.Append(textScore.transform.parent.gameObject.transform.DOLocalMoveY(200, 0.21f).SetEase(Ease.OutQuad).From());
        seq.Append(btnSetting.gameObject.transform.DOLocalMoveY(200, 0.22f).SetEase(Ease.OutQuad).From());
    }

    public void StartGameHandle()
    {
        btnSetting.gameObject.SetActive(false);
        timer.gameObject.SetActive(true);
        imgTimeBg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, "icon-daojishi-hei");
        imgTimeFill.fillAmount = 1;

        // Counters and oldCoinCount/oldScoreCount are zeroed together so the first count-up tweens
        // start from 0, and the guards are cleared so the first change starts a coroutine at once.
        textCoin.text = "0";
        oldCoinCount = 0;
        textScore.text = "0";
        oldScoreCount = 0;
        isPlayeCoin = false;
        isPlayeScore = false;

        Sequence seq = DOTween.Sequence();
        seq.Append(textCoin.transform.parent.transform.DOLocalMoveY(200, 0.2f).SetEase(Ease.OutQuad).From());
        seq.Append(textScore.transform.parent.transform.DOLocalMoveY(200, 0.21f).SetEase(Ease.OutQuad).From());
        seq.Append(timer.gameObject.transform.DOLocalMoveY(200, 0.22f).SetEase(Ease.OutQuad).From());
        // The slide-in waits 3 s before it runs.
        seq.SetDelay(3);
        Show();
    }
    public void GameOverHandle()
    {
        btnSetting.gameObject.SetActive(true);
        timer.gameObject.SetActive(false);
    }
    /// <summary>
    /// Restores the pre-game display from saved data: full time, current coin total, high score and
    /// saved multiplier.
    /// </summary>
    public void Reset()
    {
        PlayerInfoParam playerInfoParam = SingletonBase<PlayerData>.Instance.playerData.playerInfo;
        textTime.text = GameMgr.Instance.maxGamePlayTime.ToString();
        textCoin.text = SingletonBase<PlayerData>.Instance.Coin.ToString();
        oldCoinCount = SingletonBase<PlayerData>.Instance.Coin;
        textScore.text = playerInfoParam.highScore.ToString();
        oldScoreCount = playerInfoParam.highScore;
        textScoreScale.text = "X" + playerInfoParam.scoreScale;
    }
    public void RefreshCoin()
    {
        PlayerInfoParam playerInfoParam = SingletonBase<PlayerData>.Instance.playerData.playerInfo;
        textCoin.text = SingletonBase<PlayerData>.Instance.Coin.ToString();
        oldCoinCount = SingletonBase<PlayerData>.Instance.Coin;
    }

    public override void Show()
    {
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
    }

    /// <summary>
    /// coinEff plays on every change, even while the counter animation is busy; curCoin always
    /// holds the newest target.
    /// </summary>
    void CoinChange(int coinCount)
    {
        coinEff.Play();
        curCoin = coinCount;
        if (!isPlayeCoin)
        {
            StartCoroutine(IEPlayCoinChange(coinCount));
        }
    }

    /// <summary>
    /// Tweens the coin text from oldCoinCount to the target over 0.5 s, pulses it, then waits 0.51
    /// s, just past the tween. Example: the shown value is 0 and the target is 10, and a change to
    /// 15 arrives mid-tween; curCoin becomes 15 but no second coroutine starts; after the wait, 15
    /// differs from 10, so CoinChange runs again and tweens from 10 to 15.
    /// </summary>
    private IEnumerator IEPlayCoinChange(int coinCount)
    {
        isPlayeCoin = true;
        DOTween.To((value) =>
        {
            textCoin.text = ((int)value).ToString();
        }, oldCoinCount, coinCount, 0.5f);
        // Set right away, not when the tween completes, so the check after the wait compares
        // against this run's target.
        oldCoinCount = coinCount;
        Sequence seq = DOTween.Sequence();
        seq.Append(textCoin.transform.DOScale(1.5f, 0.1f));
        seq.Append(textCoin.transform.DOScale(1, 0.2f));
        yield return new WaitForSeconds(0.51f);
        isPlayeCoin = false;
        if (curCoin != oldCoinCount)
        {
            CoinChange(curCoin);
        }
    }


    /// <summary>
    /// Same coalescing scheme as CoinChange, without the particle.
    /// </summary>
    void ScoreChange(int scoreCount)
    {
        curScore = scoreCount;
        if (!isPlayeScore)
        {
            StartCoroutine(IEPlayScoreChange(scoreCount));
        }
    }

    private IEnumerator IEPlayScoreChange(int scoreCount)
    {
        isPlayeScore = true;
        DOTween.To((value) =>
        {
            textScore.text = Mathf.FloorToInt(value).ToString();
        }, oldScoreCount, scoreCount, 0.5f);
        oldScoreCount = scoreCount;
        Sequence seq = DOTween.Sequence();
        seq.Append(textScore.transform.DOScale(1.3f, 0.1f));
        seq.Append(textScore.transform.DOScale(1, 0.2f));
        yield return new WaitForSeconds(0.51f);
        isPlayeScore = false;
        if (curScore != oldScoreCount)
        {
            ScoreChange(curScore);
        }
    }
    

    /// <summary>
    /// The float multiplier is floored for display, so 2.5 shows as X2.
    /// </summary>
    void ScoreScaleChange(float scoreScale)
    {
        textScoreScale.text = "X" + Mathf.FloorToInt(scoreScale);
        Sequence seq = DOTween.Sequence();
        seq.Append(textScoreScale.transform.DOScale(1.3f, 0.1f));
        seq.Append(textScoreScale.transform.DOScale(scale, 0.3f));
    }

    public void OnSettingPanelBtnClick()
    {
        UIMgr.ShowPanel(PanelType.SettingPanel, null);
        AudioManager.Instance.PlaySound(SoundName.Click);
    }
    /// <summary>
    /// Floating "+N" text: it is placed at local Y 330, rises to 450, pops to 1.8x and back, holds
    /// for 1 s, then rises to 620 while fading, about 2 s in all. Afterwards it is despawned and
    /// curScoreText and showScore are cleared, so the next add starts a new text from zero.
    /// </summary>
    private IEnumerator IEPlayerCoinMoveEffect(Text scoreText)
    {
        var scoreTextObj = scoreText.transform.parent;
        scoreTextObj.transform.localPosition = new Vector3(0, 330, 0);
        scoreText.color = Color.white;
        scoreTextObj.transform.DOLocalMoveY(450, 0.3f).SetEase(Ease.OutExpo);
        yield return new WaitForSeconds(0.3f);
        scoreTextObj.transform.DOScale(new Vector3(1.8f, 1.8f, 1.8f), 0.1f);
        yield return new WaitForSeconds(0.1f);
        scoreTextObj.transform.DOScale(Vector3.one, 0.2f);
        yield return new WaitForSeconds(1);
        scoreTextObj.transform.DOLocalMoveY(620, 0.3f).SetEase(Ease.Linear);
        DOVirtual.Float(1, 0, 0.3f, (val) =>
        {
            scoreText.color = new Color(1, 1, 1, val);
        });
        yield return new WaitForSeconds(0.3f);
        psPool.Despawn(scoreTextObj);
        curScoreText = null;
        showScore = 0;
    }

    private Text curScoreText;
    private int showScore;
    /// <summary>
    /// Adds to a running total while a text is in flight: adds of 5 then 3 show +5, then +8, on the
    /// same text.
    /// </summary>
    public void PlayCoinAddEffect(int score)
    {
        showScore += score;
        if (curScoreText==null)
        {
            var scoreTextObj = psPool.Spawn("ScoreText");
            scoreTextObj.SetParent(gameObject.transform);
            scoreTextObj.gameObject.SetActive(true);
            // The pooled prefab needs a child named ScoreText carrying a Text component.
            curScoreText = scoreTextObj.Find("ScoreText").GetComponent<Text>();
            StartCoroutine(IEPlayerCoinMoveEffect(curScoreText));
        }
        curScoreText.text = "+" + showScore;
    }

    private Transform scoreTransform;
    private long hitScoreTimer = 0;

    /// <summary>
    /// Merges hits into one pooled label. A new label is spawned when none exists or the last one
    /// has gone inactive; otherwise the label's current number is parsed and the new score is
    /// added, so hits of 10 then 20 show 30.
    /// </summary>
    public void PlayHitScore(DinosaurControllerBase dinosour, int score)
    {
        if (scoreTransform == null || !scoreTransform.gameObject.activeInHierarchy)
        {
            scoreTransform = psPool.Spawn("HitScoreText");
            scoreTransform.SetParent(this.gameObject.transform);
            scoreTransform.gameObject.SetActive(true);
            scoreTransform.GetComponent<HitScoreText>().SetData(dinosour, score);
        }
        else
        {
            var hitScoreText = scoreTransform.GetComponent<HitScoreText>();
            // Relies on scoreTxt holding a plain integer; int.Parse throws otherwise.
            int value = int.Parse(hitScoreText.scoreTxt.text);
            score += value;
            hitScoreText.UpdateData(score);
        }

        // Each hit cancels the pending hide timer and starts a fresh 0.8 s one, so the label stays
        // up until 0.8 s pass with no hit.
        if (hitScoreTimer > 0)
            TimerMgr.StopTimer(hitScoreTimer);
        hitScoreTimer = TimerMgr.StartSimpletTimer(0.8f, () =>
        {
            scoreTransform.gameObject.SetActive(false);
            psPool.Despawn(scoreTransform);
        });
    }
    public void ShowDoubleScore()
    {

    }
    /// <summary>
    /// Hides the doubled marker and rewrites the multiplier label from CharacterMgr.
    /// </summary>
    public void HideDoubleScore()
    {
        doubleScoreGO.SetActive(false);
        textScoreScale.text = "X"+CharacterMgr.Instance.ScoreScale;
    }

    public void PlayeCoinAnimation(CoinFlyAnimType coinFlyAnimType)
    {
        // Eight coins start 0.1s apart from 0.35s, so the loop ends with delay at 0.35 + 8 * 0.1 =
        // 1.15s, and the particle effect is turned off 0.7s after that, once the last coin (started
        // at 1.05s, at most 0.78s in flight) has landed.
        int count = 8;
        float distance = 50;
        Vector3 flyStartPos = Vector3.zero;
        // Any other fly type leaves flyStartPos at zero, the parent's local origin; the listed
        // types offset from the coin icon's local position.
        switch (coinFlyAnimType)
        {
            case CoinFlyAnimType.GameOver:
                flyStartPos = new Vector3(imgCoinTrans.localPosition.x + 470, imgCoinTrans.localPosition.y - 820, imgCoinTrans.localPosition.z);
                break;
            case CoinFlyAnimType.GetMissCoin:
                flyStartPos = new Vector3(imgCoinTrans.localPosition.x + 400, imgCoinTrans.localPosition.y - 1220, imgCoinTrans.localPosition.z);
                break;
        }
        float delay = 0.35f;
        for (int i = 0; i < count; i++)
        {
            Transform coinTran = psPool.Spawn("CoinImg");
            coinTran.SetParent(imgCoinTrans.parent);
            // Puts each coin first among the coin icon's siblings, so it is drawn behind them.
            coinTran.SetAsFirstSibling();
            // Each coin starts up to 50 units from the start point on both x and y.
            var beginPos = flyStartPos + new Vector3(UnityEngine.Random.Range(-distance, distance), UnityEngine.Random.Range(-distance, distance), 0);
            coinTran.localPosition = beginPos;
            coinTran.localScale = Vector3.zero;
            Sequence seq = DOTween.Sequence();
            seq.Append(coinTran.DOScale(0.8f, UnityEngine.Random.Range(0.2f, 0.3f)));
            seq.Append(coinTran.DOMove(imgCoinTrans.position, 0.48f).SetEase(Ease.OutQuad));
            seq.OnComplete(() =>
            {
                // Each landing returns the coin to the pool, reparents it under the pool, turns on
                // the coin particle and pulses the icon.
                psPool.Despawn(coinTran);
                coinTran.SetParent(psPool.transform);
                coinEff.gameObject.SetActive(true);
                PlayCoinScaleAnimation();
            })
            .SetDelay(delay);
            delay += 0.1f;
        }
        TimerMgr.StartSimpletTimer(delay, () =>
        {
            coinEff.gameObject.SetActive(true);
        });
        TimerMgr.StartSimpletTimer(delay+0.7f, () =>
        {
            coinEff.gameObject.SetActive(false);
        });
    }
    /// <summary>
    /// DOKill stops any unfinished pulse first, so coins landing 0.1 s apart restart the pulse from
    /// the current size instead of stacking tweens.
    /// </summary>
    private void PlayCoinScaleAnimation()
    {
        imgCoinTrans.DOKill();
        Sequence seq = DOTween.Sequence();
        seq.Append(imgCoinTrans.DOScale(1.6f, 0.1f));
        seq.Append(imgCoinTrans.DOScale(1, 0.2f));
    }
}
