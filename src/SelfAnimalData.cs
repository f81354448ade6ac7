/*
 * Reads dinosaur rows from the SelfAnimalData table, including stats, unlock rule, body size and
 * rarity, and builds the pool of ids that NPCs can use. RefreshNpcIdList fills that pool from the
 * player's current dinosaur, and GetRandomNpcId draws from it, so the pool must be refreshed
 * first.
 */
using System.Collections.Generic;
using UnityEngine;


public class SelfAnimalData : ICSVData<SelfAnimalData>
{
    /// <summary>
    /// NPC candidate ids, rebuilt by RefreshNpcIdList and empty until then.
    /// </summary>
    private List<int> npcDinosourIdList = new List<int>();

    public SelfAnimalData()
    {
        InitData("SelfAnimalData");
    }

    public string GetName(int id)
    {
        return GetProperty("Name", id);
    }

    public string GetIconName(int id)
    {
        return GetProperty("IconName", id);
    }

    public string GetPrefabName(int id)
    {
        return GetProperty("PrefabName", id);
    }

    public int GetMoveSpeed(int id)
    {
        return GetPropertyToInt("MoveSpeed", id);
    }

    public int GetAttack(int id)
    {
        // The Attack cell is read as a float and truncated toward zero, so 12.9 gives 12.
        return (int)GetPropertyToFloat("Attack", id);
    }

    public int GetRotateSpeed(int id)
    {
        return GetPropertyToInt("RotateSpeed", id);
    }

    public UnLockType GetUnLockType(int id)
    {
        string unLockType = GetProperty("UnLockType", id);
        return (UnLockType)System.Enum.Parse(typeof(UnLockType), unLockType);
    }

    public int GetUnLockValue(int id)
    {
        return GetPropertyToInt("UnLockValue", id);
    }

    public float GetBodySize(int id)
    {
        return GetPropertyToFloat("BodySize", id);
    }
    public int GetMaxLevel(int id)
    {
        return GetPropertyToInt("MaxLevel", id);
    }

    public RareType GetRareType(int id)
    {
        string rareType = GetProperty("RareType", id);
        return (RareType)System.Enum.Parse(typeof(RareType), rareType);
    }

    /// <summary>
    /// Lists each rarity once, in the order it first appears among the table ids.
    /// </summary>
    public List<RareType> GetRareTypeList()
    {
        List<RareType> list = new List<RareType>();

        for (int i = 0; i < idList.Count; i++)
        {
            RareType rareType = GetRareType(int.Parse(idList[i]));
            if (!list.Contains(rareType))
            {
                list.Add(rareType);
            }
        }
        return list;
    }

    /// <summary>
    /// Keeps every id whose body size is at most that of the player's dinosaur and whose rarity is
    /// not SPECIAL, which includes the player's own id unless it is SPECIAL.
    /// </summary>
    public void RefreshNpcIdList()
    {
        npcDinosourIdList.Clear();
        int playerId = SingletonBase<PlayerData>.Instance.playerData.playerInfo.dinasourId;
        float playerSize = GetBodySize(playerId);

        int count = idList.Count;
        for (int i=0;i<count;i++)
        {
            int id= int.Parse(idList[i]);

            float bodySize = GetBodySize(id);
            RareType rareType = GetRareType(id);

            if (bodySize <= playerSize && rareType!=RareType.SPECIAL)
            {
                npcDinosourIdList.Add(id);
            }
        }
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so every index of the list can be drawn; an
    /// empty pool logs an error and returns -1.
    /// </summary>
    public int GetRandomNpcId()
    {
        if (npcDinosourIdList.Count < 1)
        {
            Debug.LogError("no id in list");
            return -1;
        }

        int index = UnityEngine.Random.Range(0, npcDinosourIdList.Count);
        return npcDinosourIdList[index];
    }

    public float GetSheildScale(int id)
    {
        return GetPropertyToFloat("SheildScale", id);
    }
}
