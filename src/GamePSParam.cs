using UnityEngine;

/// <summary>
/// One effect to play through GamePSPool: the pool item name, how long it lives, and either a world
/// position or a parent to stick to.
/// </summary>
public class GamePSParam
{
    public string name;
    public float life;
    public Vector3 pos;
    public Transform parent;
    public float offsetY; //挂在parent上时的高度

    public Transform psTransform;
    public float leftTime;

    public GamePSParam(string name, float life, Vector3 pos)
    {
        this.name = name;
        this.life = life;
        this.pos = pos;
    }

    public GamePSParam(string name, float life, Transform parent, float offsetY)
    {
        this.name = name;
        this.life = life;
        this.parent = parent;
        this.offsetY = offsetY;
    }
}
