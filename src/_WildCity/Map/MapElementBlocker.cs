/*
 * A non-walkable map element that acts as an obstacle in the collision system and can be knocked
 * away. SetPositions registers it with the collision map at its tile. When graphics are enabled,
 * the distance calls registered here spawn its prefab one logical row before its position and
 * unspawn it one row after. While the prefab is spawned, a collision with the player or with a
 * heavier destroyable object runs DestroyBlocker once. DestroyBlocker animates the prefab away and
 * removes the element from both the collision system and the map.
 */
using System;
using System.Linq;
using MiveRix;
using UnityEngine;
using System.Collections;
using _WildCity.Enemies;
using _WildCity.Procedual.GraphicsSections;

namespace _WildCity.Map
{
	public class MapElementBlocker : MapElement, ICollisionDestroyable, ICollisionObject
	{
		private readonly BiomeType _biomeType;
		private readonly bool _isSidewalk;
		private readonly bool _hasGraphics;
		private BlockerPrefab _customBlockerPrefab;

		public BlockerPrefab _blockerPrefabInstance;
		protected bool _isDestroyed;
		public readonly bool BlockInviPlayer;

		public MapElementBlocker(BiomeType biomeType, bool isSidewalk, bool hasGraphics = true, BlockerPrefab customBlockerPrefab = null, bool blockInviPlayer = false)
		{
			_biomeType = biomeType;
			_isSidewalk = isSidewalk;
			_hasGraphics = hasGraphics;
			_customBlockerPrefab = customBlockerPrefab;
			BlockInviPlayer = blockInviPlayer;
		}
		
		public override bool IsWalkable { get { return false; } }

		public override void AddDistanceFunctionCalls(Action<int, Action, Edge> addFunction, bool addStartDistanceFunction, bool addStopDistanceFunction)
		{
			// With _hasGraphics false nothing is registered here, so this element makes no
			// Activate call and Weight stays -1.
			if (_hasGraphics)
			{
				if (addStartDistanceFunction)
					addFunction(_logicalPositionAbsolute - 1, Activate, Edge.Top);
				if (addStopDistanceFunction)
					addFunction(_logicalPositionAbsolute + 1, Deactivate, Edge.Bottom);
			}
		}

		public virtual void Activate()
		{
			if (_blockerPrefabInstance == null)
			{
				// Spawns at most one prefab; activating again keeps the existing instance.
				_blockerPrefabInstance = ScriptableSingleton<BlockerSettings>.Instance.SpawnBlockerPrefab(_worldPosition, _biomeType, _isSidewalk, _customBlockerPrefab);
			}
		}

		protected void Deactivate()
		{
			if (_blockerPrefabInstance)
				_blockerPrefabInstance.Unspawn();
			_blockerPrefabInstance = null;
		}

		public override void SetPositions(Point worldPos, int logicalPos)
		{
			base.SetPositions(worldPos, logicalPos);
			Singleton<MapManager>.Instance.CollisionManualEnter(this, worldPos);
		}

		public CollisionObjectType CollisionObjectType { get { return CollisionObjectType.Blocker; } }
		public virtual bool CollisionObjectEntered(ICollisionObject other)
		{
			// Without a spawned prefab the blocker ignores every collision.
			if (_blockerPrefabInstance == null)
				return true;

			if (other.CollisionObjectType == CollisionObjectType.Player)
			{
				DestroyBlocker();
			}

			var enemy = other as ICollisionDestroyable;
			// Both weights must be non-negative and the blocker's must be lower. For example,
			// weight 2 is knocked away by weight 3 but not by weight 2.
			if (enemy != null && IsEnemyDestructionAllowed(enemy) && Weight < enemy.Weight)
			{
				DestroyBlocker();
			}

			return true;
		}

		protected virtual void DestroyBlocker()
		{
			// Stops a second destruction when the player and a destroyable object both trigger it
			// in one call.
			if (_isDestroyed)
				return;
			_isDestroyed = true;
			if (_blockerPrefabInstance != null)
			{
				// The animation runs as a coroutine on the prefab instance itself, and the
				// reference is cleared only when the animation ends or is skipped.
				_blockerPrefabInstance.StartCoroutine(DestroyAnim());
			}
			
			Singleton<MapManager>.Instance.CollisionManualLeave(this, _worldPosition);
			Singleton<MapManager>.Instance.RemoveElement(this, _worldPosition);
		}

		private IEnumerator DestroyAnim()
		{
			// A curve with fewer than two keys means no animation, so the prefab is unspawned at
			// once.
			if (_blockerPrefabInstance.DestructionY.keys.Length < 2)
			{
				_blockerPrefabInstance.Unspawn();
				_blockerPrefabInstance = null;
				yield break;
			}
			var lastFrame = _blockerPrefabInstance.DestructionY.keys.Last();
			var totalTime = lastFrame.time;
			var time = 0f;
			var startPos = _blockerPrefabInstance.transform.position;
			float randomX = UnityEngine.Random.Range(-_blockerPrefabInstance.DestructionRandomXZ, _blockerPrefabInstance.DestructionRandomXZ);
			float randomZ = UnityEngine.Random.Range(-_blockerPrefabInstance.DestructionRandomXZ, +_blockerPrefabInstance.DestructionRandomXZ);
			while (time < totalTime)
			{
				time = Mathf.MoveTowards(time, totalTime, Time.deltaTime);
				var pos = startPos;
				pos.y += _blockerPrefabInstance.DestructionY.Evaluate(time);
				// Drift accumulates into startPos each frame, while height is the curve value
				// added to the original height.
				pos.x = startPos.x += randomX * Time.deltaTime;
				pos.z = startPos.z += randomZ * Time.deltaTime;
				_blockerPrefabInstance.transform.position = pos;
				yield return null;
			}
			_blockerPrefabInstance.Unspawn();
			_blockerPrefabInstance = null;
		}

		private bool IsEnemyDestructionAllowed(ICollisionDestroyable other)
		{
			if (Weight < 0 || other.Weight < 0)
				return false;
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

		/// <summary>
		/// Returns -1 without an instance, so an unspawned blocker can never be destroyed by other
		/// objects.
		/// </summary>
		public int Weight { get { return _blockerPrefabInstance == null ? -1: _blockerPrefabInstance.Weight; } }

		public bool DestroyOtherSpawnCoin { get { return false; } }
		public string SpawnerName { get; private set; }

		public bool HurtPlayer
		{
			get { return true; }
		}

		public void FrontEnteredNewTile(Point point)
		{

		}
	}
}
