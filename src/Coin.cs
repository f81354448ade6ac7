using UnityEngine;

/// <summary>
/// A coin dropped by DropManager: it jumps on an arc to the ground, flies to the dinosaur whose
/// coin check reached it and is added to that dinosaur's coins, or goes back to the pool by itself
/// after lifeTime seconds of play (counted as missed).
/// </summary>
public class Coin : MonoBehaviour
{
    public int coinVal = 1;
    public float dropTime = 0.5f; //掉落弧线的时间
    public float dropHeight = 6f; //掉落弧线的高度
    public float flySpeed = 30f; //飞向恐龙的速度
    public float lifeTime = 15f; //无人拾取时自动回收的时间

    private Vector3 startPos;
    private Vector3 endPos;
    private float moveTime;
    private float leftTime;
    private DinosaurControllerBase target;

    public void SetData(int coinVal)
    {
        this.coinVal = coinVal;
        target = null;
        leftTime = lifeTime;
    }

    /// <summary>
    /// Jump from start to end along a quadratic Bezier arc that peaks dropHeight above the middle.
    /// </summary>
    public void PlayerBezierMove(Vector3 startPos, Vector3 endPos)
    {
        this.startPos = startPos;
        this.endPos = endPos;
        moveTime = 0;
    }

    /// <summary>
    /// The first dinosaur to reach the coin gets it; later checks while it flies change nothing.
    /// </summary>
    public void GetCoin(DinosaurControllerBase dinosaur)
    {
        if (target != null)
        {
            return;
        }
        target = dinosaur;
    }

    public void Recycle()
    {
        target = null;
        MonoSingletonBase<DropManager>.Instance.RecycleCoin(this);
    }

    private void Update()
    {
        float deltaTime = Time.deltaTime;
        if (target != null)
        {
            FlyToTarget(deltaTime);
            return;
        }

        if (moveTime < dropTime)
        {
            moveTime += deltaTime;
            float t = Mathf.Clamp01(moveTime / dropTime);
            Vector3 control = (startPos + endPos) / 2 + Vector3.up * dropHeight;
            transform.position = (1 - t) * (1 - t) * startPos + 2 * (1 - t) * t * control + t * t * endPos;
        }

        if (GameMgr.Instance.gameState == GameState.Playing)
        {
            leftTime -= deltaTime;
            if (leftTime <= 0)
            {
                MonoSingletonBase<DropManager>.Instance.autoRecycleCoinCount++;
                Recycle();
            }
        }
    }

    private void FlyToTarget(float deltaTime)
    {
        Vector3 targetPos = target.selfTransform.position + Vector3.up;
        float speed = flySpeed + target.dinosaurMove.curSpeed;
        transform.position = Vector3.MoveTowards(transform.position, targetPos, speed * deltaTime);
        if ((transform.position - targetPos).sqrMagnitude > 1)
        {
            return;
        }

        target.AddCoin(coinVal);
        if (!target.isNpc)
        {
            AudioManager.Instance.PlaySound(SoundName.Coin);
        }
        Recycle();
    }
}
