/*
 * Reads per-object rows from the PlanetObjData table by id: name, coin and score counts, maximum
 * HP, reborn time, destroy-effect and sound names, and a smoke flag read as a bool.
 */
using UnityEngine;

public class PlanetObjData : ICSVData<PlanetObjData>
{

    public PlanetObjData()
    {
        InitData("PlanetObjData");
    }

    public string GetName(int id)
    {
        return GetProperty("Name", id);
    }

    public int GetCoinCount(int id)
    {
        return GetPropertyToInt("CoinCount", id);
    }

    public int GetScoreCount(int id)
    {
        return GetPropertyToInt("ScoreCount", id);
    }

    public int GetMaxHp(int id)
    {
        return GetPropertyToInt("MaxHp", id);
    }

    public float GetRebornTime(int id)
    {
        // RebornTime is read as a float, so fractional values are kept.
        return GetPropertyToFloat("RebornTime", id);
    }

    public string GetDestoryEffectName(int id)
    {
        return GetProperty("DestoryEffectName", id);
    }

    public string GetSoundName(int id)
    {
        return GetProperty("SoundName", id);
    }

    public bool GetSmoke(int id)
    {
        return GetPropertyToBool("Smoke", id);
    }
}
