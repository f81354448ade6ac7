/*
 * Picks a weighted random index. It sums the weights, scales Random.value to that total, then
 * walks the list, subtracting each weight until the point falls below one. With weights {1, 3},
 * the total is 4; a point of 2.5 is not below 1, becomes 1.5, and is below 3, so index 1 is
 * returned.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ProbabilityMgr
{
    /// <summary>  
    /// 随机函数（带有权值）  
    /// </summary>  
    /// <param name="probs">权重List</param>  
    /// <returns>返回抽取到的权值的索引</returns>  
    public static int GetRand(List<float> probs)
    {
        float total = 0;
        for (int i = 0; i < probs.Count; i++)
        {
            total += probs[i];
        }

        float randomPoint = Random.value * total;
        for (int i = 0; i < probs.Count; i++)
        {
            if (randomPoint < probs[i])
            {
                return i;
            }
            else
            {
                randomPoint -= probs[i];
            }
        }
        // Random.value can be exactly 1, which lets the point pass every weight and fall through
        // to here. With an empty list this returns -1.
        return probs.Count - 1;
    }

    /// <summary>  
    /// 随机函数（带有权值）  
    /// </summary>  
    /// <param name="probs">权重List</param>  
    /// <returns>返回抽取到的权值的索引</returns>  
    public static int GetRand(List<int> probs)
    {
        int total = 0;
        for (int i = 0; i < probs.Count; i++)
        {
            total += probs[i];
        }

        float randomPoint = Random.value * total;
        for (int i = 0; i < probs.Count; i++)
        {
            if (randomPoint < probs[i])
            {
                return i;
            }
            else
            {
                randomPoint -= probs[i];
            }
        }
        // The integer version falls back to index 0, not the last index, and returns 0 for an
        // empty list.
        return 0;
    }
}
