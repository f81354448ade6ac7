/*
 * Serves per-level dinosaur tuning from the DinosaurLevelData table, each value fetched by level
 * id: score thresholds, attack, speed, scale, animation speed, curve values, and camera offset and
 * angle. GetLevelByScore and GetMaxLevel share two lazily filled fields, the row count and a
 * cached threshold array, so the Score column is read only once per instance.
 */
using UnityEngine;

public class DinosaurLevelData : ICSVData<DinosaurLevelData>
{
    /// <summary>
    /// Score threshold per level, indexed 1 to maxLevel with slot 0 unused; filled on the first
    /// GetLevelByScore call.
    /// </summary>
    private int[] scoreArr;

    /// <summary>
    /// Row count of the table, -1 until first read by either GetLevelByScore or GetMaxLevel.
    /// </summary>
    private int maxLevel=-1;

    public DinosaurLevelData()
    {
        InitData("DinosaurLevelData");
    }

    public int GetScore(int id)
    {
        return GetPropertyToInt("Score", id);
    }

    public int GetAttack(int id)
    {
        return GetPropertyToInt("Attack", id);
    }

    public float GetSpeed(int id)
    {
        return GetPropertyToFloat("Speed", id);
    }

    public float GetBodyScale(int id)
    {
        return GetPropertyToFloat("BodyScale", id);
    }

    public float GetAnimatorSpeed(int id)
    {
        return GetPropertyToFloat("AnimatorSpeed", id);
    }

    public float GetCurvedX(int id)
    {
        return GetPropertyToFloat("CurvedX", id);
    }

    public float GetCurvedZ(int id)
    {
        return GetPropertyToFloat("CurvedZ", id);
    }

    public float GetCurvedBiasX(int id)
    {
        return GetPropertyToFloat("CurvedBiasX", id);
    }

    public float GetCurvedBiasZ(int id)
    {
        return GetPropertyToFloat("CurvedBiasZ", id);
    }

    /// <summary>
    /// Builds the camera offset from the three CameraDis columns of the level row; GetCameraAngle
    /// does the same with the CameraAngle columns.
    /// </summary>
    public Vector3 GetCameraDistance(int id)
    {
        float x = GetPropertyToFloat("CameraDisX", id);
        float y = GetPropertyToFloat("CameraDisY", id);
        float z = GetPropertyToFloat("CameraDisZ", id);
        return new Vector3(x, y, z);
    }

    public Vector3 GetCameraAngle(int id)
    {
        float x = GetPropertyToFloat("CameraAngleX", id);
        float y = GetPropertyToFloat("CameraAngleY", id);
        float z = GetPropertyToFloat("CameraAngleZ", id);
        return new Vector3(x, y, z);
    }

    public float GetBodyRotateSpeed(int id)
    {
        return GetPropertyToFloat("BodyRotateSpeed", id);
    }

    public int GetLevelByScore(int score)
    {
        
        if (scoreArr == null)
        {
            maxLevel = GetDataRow();
            scoreArr = new int[maxLevel + 1];
            for (int i = 1; i <= maxLevel; i++)
            {
                scoreArr[i] = GetScore(i);
            }
        }

        // Walks from the top level down and stops at the first threshold the score reaches. With
        // thresholds 0, 100 and 300 and a score of 150, level 3 fails, level 2 passes, and 2 is
        // returned; a score below level 1's threshold ends at 0.
        int level = maxLevel;
        for (int i = level; i >= 1; i--)
        {
            if (score >= scoreArr[i])
                break;
            else
                level--;

        }

        return level;
    }

    public int GetMaxLevel()
    {
        if (maxLevel <= 0)
        {
            maxLevel = GetDataRow();
        }
        return maxLevel;
    }

}
