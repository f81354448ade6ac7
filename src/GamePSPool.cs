using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// Plays one-shot effects from the "GamePSPool" spawn pool and despawns each when its life runs
/// out. GameMgr steps it through LateUpdateFrame only while a round is playing.
/// </summary>
public class GamePSPool : MonoBehaviour
{
    public static GamePSPool Instance;
    private SpawnPool pool;
    private List<GamePSParam> playingList = new List<GamePSParam>();

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The spawn pool is a scene object, so it is already registered when this runs.
    /// </summary>
    public void Init()
    {
        pool = PoolManager.Pools["GamePSPool"];
    }

    public void PlayPS(GamePSParam param)
    {
        Transform psTransform = pool.Spawn(param.name);
        if (param.parent != null)
        {
            psTransform.SetParent(param.parent);
            psTransform.localPosition = Vector3.up * param.offsetY;
        }
        else
        {
            psTransform.position = param.pos;
        }
        psTransform.gameObject.SetActive(true);

        param.psTransform = psTransform;
        param.leftTime = param.life;
        playingList.Add(param);
    }

    public void LateUpdateFrame(float deltaTime)
    {
        for (int i = playingList.Count - 1; i >= 0; i--)
        {
            GamePSParam param = playingList[i];
            param.leftTime -= deltaTime;
            if (param.leftTime > 0)
            {
                continue;
            }

            playingList.RemoveAt(i);
            // An effect stuck to a dinosaur is gone when that dinosaur was destroyed.
            if (param.psTransform != null)
            {
                param.psTransform.SetParent(pool.transform);
                pool.Despawn(param.psTransform);
            }
        }
    }
}
