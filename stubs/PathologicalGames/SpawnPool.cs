// Stand-in for the PathologicalGames PoolManager asset: a pool that reuses despawned instances of its prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        public string poolName;
        public List<Transform> prefabs = new List<Transform>();

        private readonly List<PoolItem> _items = new List<PoolItem>();

        private class PoolItem
        {
            public Transform prefab;
            public Transform instance;
            public bool despawned;
            public int spawnCount;
            public Func<bool> isDone;
        }

        void Awake()
        {
            PoolManager.Pools.Add(this);
        }

        void OnDestroy()
        {
            PoolManager.Pools.Remove(this);
        }

        // Spawned sounds and particle systems go back to the pool once they are done.
        void Update()
        {
            foreach (PoolItem item in _items.ToArray())
            {
                if (!item.despawned && item.isDone != null && item.instance != null && item.isDone())
                {
                    Despawn(item.instance);
                }
            }
        }

        public Transform Spawn(string prefabName)
        {
            return Spawn(FindPrefab(prefabName));
        }

        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            return Spawn(FindPrefab(prefabName), pos, rot);
        }

        public Transform Spawn(Transform prefab)
        {
            return Spawn(prefab, prefab.position, prefab.rotation);
        }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            // An unknown prefab joins the pool on its first spawn, with no preloading, instance
            // limit or culling, all of which the asset's prefab pools can be set to do.
            if (!prefabs.Contains(prefab))
            {
                prefabs.Add(prefab);
            }
            PoolItem item = _items.Find(i => i.despawned && i.prefab == prefab && i.instance != null);
            if (item == null)
            {
                item = new PoolItem { prefab = prefab, instance = Instantiate(prefab, pos, rot) };
                item.instance.name = prefab.name + (_items.FindAll(i => i.prefab == prefab).Count + 1).ToString("000");
                item.instance.SetParent(transform);
                _items.Add(item);
            }
            Transform inst = item.instance;
            inst.position = pos;
            inst.rotation = rot;
            item.despawned = false;
            item.spawnCount++;
            item.isDone = null;
            inst.gameObject.SetActive(true);
            inst.gameObject.SendMessage("OnSpawned", this);

            AudioSource audio = inst.GetComponent<AudioSource>();
            ParticleSystem particles = inst.GetComponent<ParticleSystem>();
            if (audio != null)
            {
                audio.Play();
                item.isDone = () => !audio.isPlaying;
            }
            else if (particles != null)
            {
                particles.Play();
                item.isDone = () => !particles.IsAlive(true);
            }
            return inst;
        }

        public ParticleSystem Spawn(ParticleSystem prefab, Vector3 pos, Quaternion rot)
        {
            return Spawn(prefab.transform, pos, rot).GetComponent<ParticleSystem>();
        }

        public AudioSource Spawn(AudioSource prefab)
        {
            return Spawn(prefab.transform).GetComponent<AudioSource>();
        }

        public AudioSource Spawn(AudioSource prefab, Vector3 pos, Quaternion rot)
        {
            return Spawn(prefab.transform, pos, rot).GetComponent<AudioSource>();
        }

        public void Despawn(Transform instance)
        {
            PoolItem item = FindItem(instance);
            if (item == null || item.despawned)
            {
                return;
            }
            item.despawned = true;
            instance.gameObject.SendMessage("OnDespawned", this);
            instance.gameObject.SetActive(false);
        }

        public void Despawn(Transform instance, float seconds)
        {
            StartCoroutine(DespawnLater(instance, seconds));
        }

        // A later spawn of the same instance cancels the pending despawn.
        private IEnumerator DespawnLater(Transform instance, float seconds)
        {
            int spawnCount = FindItem(instance).spawnCount;
            yield return new WaitForSeconds(seconds);
            if (FindItem(instance).spawnCount == spawnCount)
            {
                Despawn(instance);
            }
        }

        private PoolItem FindItem(Transform instance)
        {
            return _items.Find(i => i.instance == instance);
        }

        private Transform FindPrefab(string prefabName)
        {
            return prefabs.Find(p => p.name == prefabName) ?? throw new ArgumentException("No prefab '" + prefabName + "' in pool " + poolName);
        }
    }
}
