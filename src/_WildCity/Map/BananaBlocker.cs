/*
 * A walkable park blocker that reacts to anything entering it. An entering enemy is marked
 * destroyed, and an entering player dies with the banana kill reason and the configured DeathAnim.
 * In every case the blocker then destroys itself. A tenth of a second later, MapManager leaves the
 * collision manually and then removes the element at the same world position.
 */
using System;
using UnityEngine;
using _WildCity.Enemies;
using _WildCity.Procedual.GraphicsSections;
using MiveRix;

namespace _WildCity.Map
{
    public class BananaBlocker : MapElementBlocker, ICollisionObject
	{
        private KillReason _killReason;
	    public DeathAnims DeathAnim;
        public BananaBlocker(BlockerPrefab bananaPrefab)
            : base(BiomeType.Park, false, true, bananaPrefab, false)
        {
            _killReason = KillReason.Banana;
        }

		public CollisionObjectType CollisionObjectType
		{
			get { return CollisionObjectType.StaticEnemy; }
		}

        #region ICollisionObject
        public override bool CollisionObjectEntered(ICollisionObject other)
        {
            var enemy = other as EnemyBase;
            if (enemy != null)
            {
                enemy.SetDestroyed();
            }

            // The player check uses the reported collision type, so it applies to any object that
            // reports Player.
            if (other.CollisionObjectType == CollisionObjectType.Player)
            {
                Singleton<Player>.Instance.Die(_killReason, DeathAnim);
            }

            DestroyBlocker();

            MapManager.Instance.DelayExec(.1f, () =>
            {
                MapManager.Instance.CollisionManualLeave(this, _worldPosition);
                MapManager.Instance.RemoveElement(this, _worldPosition);
            });

            return false;
        }
        #endregion

        protected override void DestroyBlocker()
        {
            // The guard plays the sound only on the first destruction; repeated calls still reach
            // the base method.
            if (!_isDestroyed)
            { 
                AudioManager.Instance.PlayEffect(ScriptableSingleton<BlockerSettings>.Instance.BananaDestroySound, -1f, false);
            }

            base.DestroyBlocker();
        }

        public override void AddDistanceFunctionCalls(Action<int, Action, Edge> addFunction, bool addStartDistanceFunction, bool addStopDistanceFunction)
        {
            if (addStopDistanceFunction)
            {
                // Only a stop function is registered, one cell past the blocker, e.g. position 40
                // deactivates at 41 on the bottom edge. The start flag is ignored.
                addFunction(_logicalPositionAbsolute + 1, Deactivate, Edge.Bottom);
            }
        }

	    public override bool IsWalkable
	    {
	        get { return true; }
	    }

		#region ICollisionObject
		public GameObject GetBlockerPrefab()
		{
			return _blockerPrefabInstance.gameObject;
		}
		#endregion
	}
}
