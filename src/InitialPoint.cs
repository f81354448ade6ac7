/*
 * Spawn points register their transforms with InitialPointMgr from their own Awake.
 * SetRandomSortList then shuffles them into pointList, which GetInitialPos and GetInitialPoint
 * index, so index 0 is a random point each round and indices work only after a shuffle.
 */
using UnityEngine;
using System.Collections.Generic;

public class InitialPoint : MonoBehaviour
{
    void Awake()
    {
        MonoSingletonBase<InitialPointMgr>.Instance.RegisterPoint(transform);
    }
}

public class InitialPointMgr : MonoSingletonBase<InitialPointMgr>
{
    public List<Transform> initialPointList = new List<Transform>();

    private List<Transform> pointList = new List<Transform>();

    public override void Init()
    {
    }

    public void RegisterPoint(Transform pointTransform)
    {
        initialPointList.Add(pointTransform);
    }

    public void SetRandomSortList()
    {
        List<int> tempList = new List<int>();
        int pointCount = initialPointList.Count;
        for (int i = 0; i < pointCount; ++i)
        {
            tempList.Add(i);
        }

        pointList.Clear();
        //生成随机的出生点 list
        for (int i = 0; i < pointCount; ++i)
        {
            // Draws without replacement from the remaining indices, so each registered point
            // appears exactly once.
            int randomIndex = Random.Range(0, tempList.Count);
            int pointIndex = tempList[randomIndex];
            tempList.RemoveAt(randomIndex);

            pointList.Add(initialPointList[pointIndex]);
        }
    }

    public Vector3 GetInitialPos(int index)
    {
        return pointList[index].position;
    }


    public Transform GetInitialPoint(int index)
    {
        return pointList[index];
    }
}
