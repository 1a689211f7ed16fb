// Stand-in for PathologicalGames PoolManager: SpawnPool, which spawns copies of prefabs and keeps despawned ones for reuse.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        public string poolName;

        private readonly HashSet<Transform> _spawned = new HashSet<Transform>();
        private readonly Dictionary<Transform, Transform> _prefabOfInstance = new Dictionary<Transform, Transform>();
        private readonly Dictionary<Transform, Stack<Transform>> _despawned = new Dictionary<Transform, Stack<Transform>>();

        public Transform Spawn(Transform prefab)
        {
            return Spawn(prefab, Vector3.zero, Quaternion.identity, null);
        }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            return Spawn(prefab, pos, rot, null);
        }

        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
        {
            return Spawn(prefab.transform, pos, rot, null);
        }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, Transform parent)
        {
            Transform instance;
            Stack<Transform> despawned;
            if (_despawned.TryGetValue(prefab, out despawned) && despawned.Count > 0)
            {
                instance = despawned.Pop();
                instance.SetParent(parent != null ? parent : transform);
                instance.position = pos;
                instance.rotation = rot;
                instance.gameObject.SetActive(true);
            }
            else
            {
                instance = Instantiate(prefab, pos, rot, parent != null ? parent : transform);
                _prefabOfInstance[instance] = prefab;
            }
            // Unlike PoolManager, no OnSpawned message is sent to the instance when it spawns, and
            // Despawn sends no OnDespawned message.
            _spawned.Add(instance);
            return instance;
        }

        public ParticleSystem Spawn(ParticleSystem prefab, Vector3 pos, Quaternion rot)
        {
            return Spawn(prefab, pos, rot, null);
        }

        // A spawned particle system goes back to the pool by itself once it has finished.
        public ParticleSystem Spawn(ParticleSystem prefab, Vector3 pos, Quaternion rot, Transform parent)
        {
            var particles = Spawn(prefab.transform, pos, rot, parent).GetComponent<ParticleSystem>();
            StartCoroutine(DespawnWhenFinished(particles));
            return particles;
        }

        public bool IsSpawned(Transform instance)
        {
            return _spawned.Contains(instance);
        }

        public void Despawn(Transform instance)
        {
            _spawned.Remove(instance);
            instance.gameObject.SetActive(false);
            instance.SetParent(transform);
            Transform prefab = _prefabOfInstance[instance];
            Stack<Transform> despawned;
            if (!_despawned.TryGetValue(prefab, out despawned))
            {
                despawned = new Stack<Transform>();
                _despawned[prefab] = despawned;
            }
            despawned.Push(instance);
        }

        private IEnumerator DespawnWhenFinished(ParticleSystem particles)
        {
            yield return null;
            while (particles != null && particles.IsAlive(true))
            {
                yield return null;
            }
            if (particles != null && IsSpawned(particles.transform))
            {
                Despawn(particles.transform);
            }
        }
    }
}
