/*
 * Reads prop rows from the PropData table and picks a prop type. GetEligiblePropIdList filters ids
 * by rank range and minimum score scale, and GetPropByWeight draws one id from such a list with a
 * chance proportional to its Weight column.
 */
using System.Collections.Generic;
using UnityEngine;

public class PropData : ICSVData<PropData>
{
    public PropData() : base()
    {
        InitData("PropData");
    }

    public PropType GetPropType(int id)
    {
        string type = GetProperty("PropType", id);
        return (PropType)System.Enum.Parse(typeof(PropType), type);
    }

    public string GetName(int id)
    {
        return GetProperty("Name", id);
    }

    public string GetPrefabName(int id)
    {
        return GetProperty("PrefabName", id);
    }

    public string GetIconName(int id)
    {
        return GetProperty("IconName", id);
    }

    public int GetWeight(int id)
    {
        return GetPropertyToInt("Weight", id);
    }

    public int GetMinRank(int id)
    {
        return GetPropertyToInt("MinRank", id);
    }

    public int GetMaxRank(int id)
    {
        return GetPropertyToInt("MaxRank", id);
    }

    public int GetMinScoleScale(int id)
    {
        return GetPropertyToInt("MinScoleScale", id);
    }

    /// <summary>
    /// Keeps ids whose inclusive MinRank to MaxRank range holds rank and whose MinScoleScale does
    /// not exceed scoreScle; a row with range 1 to 5 and minimum 2 passes for rank 3 at scale 2 but
    /// not at scale 1.
    /// </summary>
    public List<int> GetEligiblePropIdList(int rank, int scoreScle)
    {
        List<int> list = new List<int>();

        int count = GetDataRow();
        for (int i = 1; i <= count; i++)
        {
            int minRank = GetMinRank(i);
            int maxRank = GetMaxRank(i);
            int minScoreScale = GetMinScoleScale(i);

            if (minRank <= rank && rank <= maxRank
                && minScoreScale <= scoreScle)
            {
                list.Add(i);
            }
        }
        return list;
    }

    public PropType GetPropByWeight(List<int> idList)
    {
        List<int> weightList = new List<int>();

        float sum = 0;

        for (int i = 0; i < idList.Count; ++i)
        {
            int id = idList[i];
            int weight = GetWeight(id);
            weightList.Add(weight);
            sum += weight;
        }

        // Random.value lies between 0 and 1, and the first id whose running weight share reaches
        // it wins. With weights 1 and 3 the shares are 0.25 and 1, so 0.2 picks the first id and
        // 0.6 the second.
        float randValue = UnityEngine.Random.value;
        float cumulativeWeight = 0;

        // Stays 0 when no share reaches randValue, as when every weight is 0 and each share is
        // NaN; an empty idList throws at the lookup below.
        int resultIndex = 0;
        for (int i = 0; i < weightList.Count; i++)
        {
            cumulativeWeight += weightList[i];
            float cumulativeFraction = cumulativeWeight / sum;
            if (randValue <= cumulativeFraction)
            {
                resultIndex = i;
                break;
            }
        }

        int resultId = idList[resultIndex];
        return GetPropType(resultId);
    }
}
