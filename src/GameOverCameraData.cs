/*
 * Reads named game-over camera placements from the GameOverCameraData table, returning a position
 * and a rotation per id as Vector3 values.
 */
using UnityEngine;

public class GameOverCameraData : ICSVData<GameOverCameraData>
{
    public GameOverCameraData() : base()
    {
        InitData("GameOverCameraData");
    }

    public string GetName(int id)
    {
        return GetProperty("Name",id);
    }


    public Vector3 GetCameraDistance(int id)
    {
        // PosX, PosY and PosZ of the row become the x, y and z of one vector; GetCameraAngle does
        // the same with the Angle columns.
        float x = GetPropertyToFloat("PosX", id);
        float y = GetPropertyToFloat("PosY", id);
        float z = GetPropertyToFloat("PosZ", id);
        return new Vector3(x, y, z);
    }

    public Vector3 GetCameraAngle(int id)
    {
        float x = GetPropertyToFloat("AngleX", id);
        float y = GetPropertyToFloat("AngleY", id);
        float z = GetPropertyToFloat("AngleZ", id);
        return new Vector3(x, y, z);
    }
}
