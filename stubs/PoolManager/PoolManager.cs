// Stand-in for PathologicalGames PoolManager: PoolManager.Pools and a SpawnPool that really pools instances of the Resources prefab placeholders.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        /// <summary>The live pools by name.</summary>
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();

        static PoolManager()
        {
            Engine.OnReset += Pools.Clear;
        }
    }

    /// <summary>
    /// A pool on a scene object. It registers under the object's name and
    /// spawns instances of the prefab loaded from Resources by name, parented under itself; a despawned
    /// instance is deactivated and handed out again by the next Spawn of that prefab.
    /// </summary>
    public class SpawnPool : MonoBehaviour
    {
        string poolName;
        readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        readonly Dictionary<string, List<Transform>> despawned = new Dictionary<string, List<Transform>>();
        readonly Dictionary<Transform, string> spawned = new Dictionary<Transform, string>();
        int count;

        void Awake()
        {
            poolName = gameObject.name;
            PoolManager.Pools[poolName] = this;
        }

        void OnDestroy()
        {
            if (PoolManager.Pools.TryGetValue(poolName, out SpawnPool p) && p == this) PoolManager.Pools.Remove(poolName);
        }

        public Transform Spawn(string prefabName)
        {
            if (!despawned.TryGetValue(prefabName, out List<Transform> free)) despawned[prefabName] = free = new List<Transform>();
            free.RemoveAll(t => t == null);
            Transform inst;
            if (free.Count > 0)
            {
                inst = free[free.Count - 1];
                free.RemoveAt(free.Count - 1);
            }
            else
            {
                if (!prefabs.TryGetValue(prefabName, out GameObject prefab))
                    prefabs[prefabName] = prefab = Resources.Load<GameObject>(prefabName);
                inst = Instantiate(prefab).transform;
                inst.name = prefabName + (++count).ToString("000");
            }
            inst.SetParent(transform);
            spawned[inst] = prefabName;
            inst.gameObject.SetActive(true);
            return inst;
        }

        /// <summary>Deactivates an instance of this pool and keeps it, under the pool, for reuse.</summary>
        public void Despawn(Transform instance)
        {
            if (!spawned.TryGetValue(instance, out string prefabName))
            {
                Debug.LogWarning($"SpawnPool {poolName}: {instance.name} wasn't spawned from this pool.");
                return;
            }
            spawned.Remove(instance);
            instance.gameObject.SetActive(false);
            instance.SetParent(transform);
            despawned[prefabName].Add(instance);
        }
    }
}
