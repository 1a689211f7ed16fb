/*
 * Puts a collectable power-up of one type on a tile. The constructor looks up the type's model and
 * uses it as the pooled prefab, so the model appears and vanishes with the camera like other
 * spawnables. On the first player entry the element leaves the map and launches the power-up of
 * its type through the power-up manager.
 */
using System.Collections;
using _WildCity.Data;
using _WildCity.PowerUp;
using _WildCity.Procedual;
using MiveRix;
using UnityEngine;

namespace _WildCity.Map
{
    /// <summary>
    /// A power-up lying on a tile, shown by its model; the player launches it by entering the tile.
    /// </summary>
    public class MapElementPowerup : MapElementPrefabSpawnable, ICollisionObject
    {
        private const float FlyInHeight = 10f;
        private const float FlyInDuration = 1f;

        private readonly PowerupType _type;
        private bool _flyIn;
        private bool _collected;

        public MapElementPowerup(PowerupType type)
        {
            _type = type;
            Transform model = ScriptableSingleton<PowerupSettings>.Instance.GetModelPrefab(type);
            // A type without a model leaves the prefab null, so nothing is spawned; the Right
            // direction gives the model a base rotation of 0 degrees.
            SetPrefab(model == null ? null : model.gameObject, null, SectionDirection.Right);
        }

        public CollisionObjectType CollisionObjectType
        {
            get { return CollisionObjectType.Coin; }
        }

        /// <summary>
        /// The model drops in from above instead of just appearing.
        /// </summary>
        public void FlyIn()
        {
            _flyIn = true;
            // If the model is already spawned, the drop starts now; otherwise OnSpawned starts it
            // when the model appears.
            if (_instance != null)
                OnSpawned();
        }

        protected override void OnSpawned()
        {
            if (!_flyIn)
                return;
            _flyIn = false;
            MapManager.Instance.StartCoroutine(DoFlyIn(_instance));
        }

        private IEnumerator DoFlyIn(Transform model)
        {
            Vector3 target = _worldPosition.AsVector3;
            float time = 0;
            while (time < FlyInDuration && model.gameObject.activeInHierarchy)
            {
                // The height falls linearly from 10 to 0 over one second, e.g. 7.5 after 0.25 s.
                // MoveTowards clamps time to the duration, so the last step lands exactly on the
                // tile. The loop ends early once the model is deactivated.
                time = Mathf.MoveTowards(time, FlyInDuration, Time.deltaTime);
                model.position = target + Vector3.up * FlyInHeight * (1 - time / FlyInDuration);
                yield return null;
            }
        }

        public bool CollisionObjectEntered(ICollisionObject other)
        {
            if (other.CollisionObjectType == CollisionObjectType.Player && !_collected)
            {
                _collected = true;
                Despawn();
                MapManager.Instance.CollisionManualLeave(this, _worldPosition);
                MapManager.Instance.RemoveElement(this, _worldPosition);
                Singleton<PowerupManager>.Instance.LaunchPowerUp(_type);
            }
            return true;
        }

        public void CollisionObjectLeft(ICollisionObject other)
        {
        }

        public void CollisionObjectReachedCenter(ICollisionObject other)
        {
        }

        public void CollisionObjectTryLeft(ICollisionObject other)
        {
        }

        public void FrontEnteredNewTile(Point point)
        {
        }
    }
}
