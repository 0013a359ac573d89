// Stand-in for the PathologicalGames PoolManager asset: the table of spawn pools by name.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static PoolTable Pools { get; private set; } = new PoolTable();

        static PoolManager()
        {
            // Each new world gets an empty table, dropping every pool and pending callback, while
            // the asset keeps one table for the whole run.
            Engine.WorldReset += () => Pools = new PoolTable();
        }
    }

    public class PoolTable
    {
        private readonly Dictionary<string, SpawnPool> _pools = new Dictionary<string, SpawnPool>();
        private readonly Dictionary<string, Action<SpawnPool>> _onCreated = new Dictionary<string, Action<SpawnPool>>();

        public SpawnPool this[string poolName]
        {
            get { return _pools[poolName]; }
        }

        public bool ContainsKey(string poolName)
        {
            return _pools.ContainsKey(poolName);
        }

        public bool TryGetValue(string poolName, out SpawnPool pool)
        {
            return _pools.TryGetValue(poolName, out pool);
        }

        // Each callback runs once, when the next pool of that name is added.
        public void AddOnCreatedDelegate(string poolName, Action<SpawnPool> createdDelegate)
        {
            _onCreated.TryGetValue(poolName, out Action<SpawnPool> existing);
            _onCreated[poolName] = existing + createdDelegate;
        }

        internal void Add(SpawnPool pool)
        {
            _pools[pool.poolName] = pool;
            if (_onCreated.Remove(pool.poolName, out Action<SpawnPool> created))
            {
                created(pool);
            }
        }

        internal void Remove(SpawnPool pool)
        {
            if (TryGetValue(pool.poolName, out SpawnPool current) && current == pool)
            {
                _pools.Remove(pool.poolName);
            }
        }
    }
}
