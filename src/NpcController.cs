using UnityEngine;

/// <summary>
/// A computer dinosaur. It heads for an object to eat near it, else wanders, and turns back toward
/// the player when too far away. Within the check radius of its difficulty (BuildSetting, growing with its body) a Middle
/// NPC runs from bigger dinosaurs and a Difficulty NPC also chases smaller ones; an Easy NPC only
/// wanders.
/// </summary>
public class NpcController : DinosaurControllerBase
{
    public float thinkInterval = 0.5f; //AI决策的间隔
    public float wanderInterval = 2f; //换方向的间隔
    public float seekRadius = 20f; //寻找障碍物的范围
    public float maxPlayerDistance = 60f; //离玩家超过这个距离时往回走

    private float thinkCounter;
    private float wanderCounter;
    private RaycastHit[] surroundHitArr = new RaycastHit[8];
    private RaycastHit[] seekHitArr = new RaycastHit[20];

    /// <summary>
    /// infoData is set before this; its scoreScale is the player's, from which the NPC's own scale
    /// is drawn by difficulty.
    /// </summary>
    public override void Init(int dinosourId)
    {
        isNpc = true;
        base.Init(dinosourId);
        ScoreScale = DataProperyTool.GetNPCScoreScale((int)infoData.scoreScale, infoData.difficultyType);
    }

    public override void StartMove()
    {
        base.StartMove();
        thinkCounter = 0;
        wanderCounter = 0;
    }

    public override void UpdateFrame()
    {
        float deltaTime = Time.deltaTime;
        thinkCounter -= deltaTime;
        wanderCounter -= deltaTime;
        if (thinkCounter <= 0)
        {
            thinkCounter = thinkInterval;
            Think();
        }
        base.UpdateFrame();
    }

    private void Think()
    {
        Vector3 dir = GetSurroundDirection();
        if (dir == Vector3.zero)
        {
            if (wanderCounter > 0)
            {
                return;
            }
            wanderCounter = wanderInterval;
            dir = GetWanderDirection();
        }
        direction = dir;
        dinosaurMove.SetMoveDirection(direction);
    }

    private Vector3 GetWanderDirection()
    {
        Vector3 dir = Quaternion.Euler(0, Random.Range(0, 360f), 0) * Vector3.forward;
        Vector3 toPlayer = CharacterMgr.Instance.selfTransform.position - selfTransform.position;
        toPlayer.y = 0;
        if (toPlayer.magnitude > maxPlayerDistance)
        {
            return (toPlayer.normalized * 2 + dir).normalized;
        }

        int hitCounts = Physics.SphereCastNonAlloc(selfTransform.position, seekRadius, selfTransform.forward, seekHitArr, seekRadius, 1 << 0);
        for (int i = 0; i < hitCounts; i++)
        {
            if (seekHitArr[i].transform.CompareTag("Obstacle"))
            {
                Vector3 toObj = seekHitArr[i].transform.position - selfTransform.position;
                toObj.y = 0;
                if (toObj != Vector3.zero)
                {
                    return toObj.normalized;
                }
            }
        }
        return dir;
    }

    /// <summary>
    /// Away from the first bigger dinosaur in reach, or (Difficulty only) toward a smaller one;
    /// zero when nothing in reach matters.
    /// </summary>
    private Vector3 GetSurroundDirection()
    {
        float radius;
        switch (infoData.difficultyType)
        {
            case NPCDifficultyType.Difficulty:
                radius = BuildSetting.Instance.surroundCheckRadius_diffculty;
                break;
            case NPCDifficultyType.Middle:
                radius = BuildSetting.Instance.surroundCheckRadius_middle;
                break;
            default:
                return Vector3.zero;
        }
        radius *= dinosaurMove.bodyScale;

        float selfSize = dinosaurMove.GetBodySize();
        int hitCounts = Physics.SphereCastNonAlloc(selfTransform.position, radius, selfTransform.forward, surroundHitArr, radius, 1 << 12);
        for (int i = 0; i < hitCounts; i++)
        {
            DinosaurControllerBase other = surroundHitArr[i].transform.GetComponent<DinosaurControllerBase>();
            if (other == null || other == this)
            {
                continue;
            }
            Vector3 toOther = other.selfTransform.position - selfTransform.position;
            toOther.y = 0;
            float otherSize = other.dinosaurMove.GetBodySize();
            if (otherSize > selfSize)
            {
                return -toOther.normalized; //躲开比自己大的
            }
            if (otherSize < selfSize && infoData.difficultyType == NPCDifficultyType.Difficulty)
            {
                return toOther.normalized; //追比自己小的
            }
        }
        return Vector3.zero;
    }
}
