using System;
using System.Collections;
using _WildCity.Procedual;
using PathologicalGames;
using UnityEngine;

namespace _WildCity.Map
{
    /// <summary>
    /// A map element shown by a pooled prefab: it is spawned one row before the element reaches the
    /// camera's top edge and despawned one row after it has left the bottom edge.
    /// </summary>
    public abstract class MapElementPrefabSpawnable : MapElement, IPrefabSpawnable
    {
        protected GameObject _prefab;
        protected AudioClip _collectionSound;
        protected SectionDirection _direction;
        protected Transform _instance;
        private int _rotationOffset;
        private bool _absoluteRotation;

        protected static SpawnPool Pool
        {
            get { return PoolManager.Pools["Objects"]; }
        }

        public override bool IsWalkable
        {
            get { return true; }
        }

        public void SetPrefab(GameObject prefab, AudioClip collectionSound, SectionDirection direction)
        {
            _prefab = prefab;
            _collectionSound = collectionSound;
            _direction = direction;
        }

        /// <summary>
        /// Added to the rotation that follows the street direction.
        /// </summary>
        public void SetRotationOffset(int rotationOffset)
        {
            _rotationOffset = rotationOffset;
            _absoluteRotation = false;
        }

        /// <summary>
        /// Replaces the rotation that follows the street direction.
        /// </summary>
        public void SetRotationOffsetAbsolute(int rotation)
        {
            _rotationOffset = rotation;
            _absoluteRotation = true;
        }

        /// <summary>
        /// Right-running streets face 0 degrees, the others -90, as the enemies do.
        /// </summary>
        protected Quaternion Rotation
        {
            get
            {
                float angle = _absoluteRotation ? 0 : (_direction == SectionDirection.Right ? 0 : -90);
                return Quaternion.Euler(0, angle + _rotationOffset, 0);
            }
        }

        public override void AddDistanceFunctionCalls(Action<int, Action, Edge> addFunction,
            bool addStartDistanceFunction, bool addStopDistanceFunction)
        {
            if (addStartDistanceFunction)
                addFunction(_logicalPositionAbsolute - 1, Spawn, Edge.Top);
            if (addStopDistanceFunction)
                addFunction(_logicalPositionAbsolute + 1, Despawn, Edge.Bottom);
        }

        protected void Spawn()
        {
            if (_instance != null || _prefab == null)
                return;
            _instance = Pool.Spawn(_prefab.transform, _worldPosition.AsVector3, Rotation);
            OnSpawned();
        }

        protected void Despawn()
        {
            if (_instance == null)
                return;
            Pool.Despawn(_instance);
            _instance = null;
        }

        protected virtual void OnSpawned()
        {
        }

        /// <summary>
        /// Plays an animation of the spawned prefab; off screen there is nothing to animate.
        /// </summary>
        protected void SetTrigger(string trigger)
        {
            if (_instance == null)
                return;
            Animator animator = _instance.GetComponentInChildren<Animator>();
            if (animator != null)
                animator.SetTrigger(trigger);
        }

        /// <summary>
        /// Hops the spawned prefab from one point to another along the box spawn settings' arc; it
        /// stops early if the prefab is despawned on the way.
        /// </summary>
        protected IEnumerator Jump(Transform target, Vector3 from, Vector3 to)
        {
            CoinSpawner.BoxSpawningSettings settings = CoinSpawner.Instance.BoxSpawnSettings;
            float time = 0;
            while (time < settings.Duration)
            {
                if (target == null || !target.gameObject.activeInHierarchy)
                    yield break;
                time = Mathf.MoveTowards(time, settings.Duration, Time.deltaTime);
                float factor = settings.EasingCurve.Evaluate(time / settings.Duration);
                Vector3 position = Vector3.Lerp(from, to, factor);
                position.y += settings.JumpHeight * Mathf.Abs(Mathf.Sin(factor * Mathf.PI * settings.NumJumps));
                target.position = position;
                yield return null;
            }
        }
    }
}
