using System;

#pragma warning disable CS0414

[Serializable]
public enum SoundName
{
    /// <summary>
    /// Values from Click onward run in order from zero; inserting a member renumbers every later
    /// sound.
    /// </summary>
    Click,   //点击按钮
    Coin,//获得金币
    Countdown, //倒计时

    Destory_Tree,//佛寺
    Destory_Rock,//墓碑
    Destory_House,//楼房
    Destory_WoodHouse,//木屋
    Attack_House,

    //道具
    Explosion,   //爆炸
    ElectricityNet,    //电网
    ElectricityNet_Hit,    //电网音效
    Missile,    //导弹
    PropItemBox,   //道具盒
    Speedup,   //加速
    Shield,   //护盾
    MissileFire,   //导弹上膛

    /// <summary>
    /// Fixed at 100, so it stays clear of the sequence above as sounds are added.
    /// </summary>
    None = 100
}
