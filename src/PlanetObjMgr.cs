using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the breakable objects, prop boxes and moving objects placed under it, and resets them
/// between rounds.
/// </summary>
public class PlanetObjMgr : MonoBehaviour
{
    public static PlanetObjMgr Instance;

    public List<PropItemBox> propItemList = new List<PropItemBox>();
    private List<PlanetObjBase> objList = new List<PlanetObjBase>();
    private List<MoveObject> moveObjectList = new List<MoveObject>();

    public float refreshPropDelay = 2f; //道具宝箱延迟刷新的时间
    public float soundInterval = 0.15f; //同一个音效的最小间隔
    private Dictionary<SoundName, float> soundTimeDic = new Dictionary<SoundName, float>();

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Collects the objects under this one; prop boxes register themselves in their Start.
    /// </summary>
    public void InitAllObj()
    {
        objList.Clear();
        foreach (PlanetObjBase obj in GetComponentsInChildren<PlanetObjBase>(true))
        {
            if (!(obj is PropItemBox))
            {
                objList.Add(obj);
            }
        }
        moveObjectList.Clear();
        moveObjectList.AddRange(GetComponentsInChildren<MoveObject>(true));
        ResetMoveObject();
    }

    public void RegisterPropItem(PropItemBox propItem)
    {
        if (propItemList.IndexOf(propItem) < 0)
        {
            propItemList.Add(propItem);
        }
    }

    /// <summary>
    /// Every broken object comes back at once.
    /// </summary>
    public void ResetAllReborn()
    {
        for (int i = 0; i < objList.Count; i++)
        {
            objList[i].Reborn();
        }
    }

    public void ResetAllPropItem()
    {
        for (int i = 0; i < propItemList.Count; i++)
        {
            propItemList[i].Reset();
        }
    }

    public void DelayRefreshPropItem()
    {
        TimerMgr.StartSimpletTimer(refreshPropDelay, () =>
        {
            for (int i = 0; i < propItemList.Count; i++)
            {
                propItemList[i].Refresh();
            }
        });
    }

    /// <summary>
    /// Moving objects show and start moving when a round starts.
    /// </summary>
    public void CheckShowMoveObject()
    {
        for (int i = 0; i < moveObjectList.Count; i++)
        {
            moveObjectList[i].gameObject.SetActive(true);
        }
    }

    public void ResetMoveObject()
    {
        for (int i = 0; i < moveObjectList.Count; i++)
        {
            moveObjectList[i].ResetMove();
            moveObjectList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Plays a sound at most once per soundInterval, so many objects breaking together sound once.
    /// </summary>
    public void PlayIntervalSound(SoundName soundName)
    {
        float lastTime;
        if (soundTimeDic.TryGetValue(soundName, out lastTime) && Time.time - lastTime < soundInterval)
        {
            return;
        }
        soundTimeDic[soundName] = Time.time;
        AudioManager.Instance.PlaySound(soundName);
    }
}
