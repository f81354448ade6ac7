using System;

[Serializable]
public enum PropType
{
    /// <summary>
    /// 炸弹
    /// </summary>
    Bomb,

    /// <summary>
    /// 电网
    /// </summary>
    ElectricityNet,

    /// <summary>
    /// 飞鞋
    /// </summary>
    FlyShoe,

    /// <summary>
    /// 导弹
    /// </summary>
    Missile,

    /// <summary>
    /// 护盾
    /// </summary>
    Shield,

    /// <summary>
    /// Kept last, so the real props are numbered zero to four and None is five.
    /// </summary>
    None


}
