// Stand-in for PathologicalGames PoolManager: named spawn pools that reuse despawned copies of prefabs.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        private readonly Dictionary<string, SpawnPool> _pools = new Dictionary<string, SpawnPool>();

        // A pool is made the first time its name is asked for (again after its scene was unloaded).
        public SpawnPool this[string poolName]
        {
            get
            {
                SpawnPool pool;
                if (!_pools.TryGetValue(poolName, out pool) || pool == null)
                {
                    pool = new GameObject(poolName + "Pool").AddComponent<SpawnPool>();
                    pool.poolName = poolName;
                    _pools[poolName] = pool;
                }
                return pool;
            }
        }
    }
}
