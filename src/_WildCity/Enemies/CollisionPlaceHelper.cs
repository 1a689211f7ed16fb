/*
 * Tracks which map tile one part of a moving enemy occupies and reports tile changes to the map's
 * collision system. Awake registers the helper with its parent MovingEnemyBase, and each
 * FixedUpdate converts the transform to a tile. When the tile changes, the part type decides the
 * action: Single moves its collision, Front enters the new tile, Back leaves the old one, and
 * Middle does nothing. An optional walkable map element follows the part through the parent's
 * PlaceMapElement and RemoveMapElement. OnEnable claims the starting tile for Front and Single
 * parts, and OnDisable releases the last tile; the parent also calls OnDisable directly when it is
 * destroyed.
 */
using System;
using UnityEngine;
using System.Linq;
using _WildCity.Map;
using MiveRix;


namespace _WildCity.Enemies
{
	public class CollisionPlaceHelper : MonoBehaviour
	{
		public enum CollisionPlaceType
		{
			Single, Front, Middle, Back, Placeholder
		}

		[SerializeField]
		private CollisionPlaceType _collisionPlaceType;

		[SerializeField]
		private bool _sendCenterReached;

		[SerializeField]
		private bool _debug;

		[SerializeField]
		private bool _placeWalkable;

		private Point _lastPosition;
		
		protected virtual void OnFrontEntered(Point obj)
		{
			var handler = FrontEntered;
			if (handler != null) handler(obj);
		}

		protected virtual void OnBackLeft(Point obj)
		{
			var handler = BackLeft;
			if (handler != null) handler(obj);
		}

		private MovingEnemyBase _collisionObject;
		private Vector3 _lastPositionVector;
		private Point _lastPositionCenter;
		public event Action<Point> FrontEntered;
		public event Action<Point> BackLeft;
		
		public Point CurrentPosition { get { return _lastPosition; } }
		public CollisionPlaceType PlaceType { get { return _collisionPlaceType; } }
		
		public void FixedUpdate()
		{
			// _enabled is cleared in OnDisable, which the parent also calls on destruction, so a
			// released helper stops reporting even while its component stays enabled.
			if (_collisionObject.Destroyed || !_enabled)
				return;

			var pos = MapManager.GetMapPos(transform);
			if (_sendCenterReached)
			{
				// The returned point replaces the stored one and is passed back in on the next
				// tick.
				_lastPositionCenter = MiveRix.Singleton<MapManager>.Instance.CheckReachedCenter(transform.position,
					_lastPositionCenter, _collisionObject.DistanceAxis, _collisionObject);
			}
			if (pos != _lastPosition)
			{
				switch (_collisionPlaceType)
				{
					case CollisionPlaceType.Single:
					{
						MiveRix.Singleton<MapManager>.Instance.CollisionMove(_collisionObject, _lastPosition, pos);
						_collisionObject.FrontEnteredNewTile(pos);

						if (_placeWalkable)
						{
							_collisionObject.RemoveMapElement(_lastPosition);
							_collisionObject.PlaceMapElement(pos, new MapElementWalkable());
						}
						break;
					}
					// A multi-tile body enters tiles at its front part and leaves them at its back
					// part, so the tiles in between stay occupied while it passes over them.
					case CollisionPlaceType.Front:
					{
						MiveRix.Singleton<MapManager>.Instance.CollisionManualEnter(_collisionObject, pos);
							OnFrontEntered(pos);
						_collisionObject.FrontEnteredNewTile(pos);

						if (_placeWalkable)
						{
							_collisionObject.PlaceMapElement(pos, new MapElementWalkable());
						}
						if (_debug)
						{
							Debug.Log(pos);
						}
						break;
					}
					case CollisionPlaceType.Middle:
					{
						break;
					}
					case CollisionPlaceType.Back:
					{
						MiveRix.Singleton<MapManager>.Instance.CollisionManualLeave(_collisionObject, _lastPosition);
							OnBackLeft(_lastPosition);
						if (_placeWalkable)
						{
							_collisionObject.RemoveMapElement(_lastPosition);
						}
						break;
					}
				}
			}

			// This is stored on every tick, even when the tile is unchanged, so the next
			// comparison and OnDisable both use the latest tile.
			_lastPosition = pos;

			_lastPositionVector = transform.position;
		}

		private void Awake()
		{
			_collisionObject = GetComponentInParent<MovingEnemyBase>();
			_collisionObject.RegisterCollisionHelper(this);
		}

		private bool _enabled;
		public void OnEnable()
		{
			_enabled = true;
			// Entering waits until the next fixed step and is skipped if the helper was disabled
			// or its enemy was destroyed in the meantime; only Front and Single parts claim their
			// starting tile.
			this.DelayExecNextFixedUpdate(() =>
			{
				if (_enabled == false || isActiveAndEnabled == false)
					return;
				if (_collisionObject.Destroyed)
					return;
				if(_collisionPlaceType == CollisionPlaceType.Front || _collisionPlaceType == CollisionPlaceType.Single)
				{
					_lastPosition = MapManager.GetMapPos(transform);
					MiveRix.Singleton<MapManager>.Instance.CollisionManualEnter(_collisionObject, _lastPosition);

					if (_placeWalkable)
					{
						_collisionObject.PlaceMapElement(_lastPosition, new MapElementWalkable());
					}
				}
			});

			_lastPositionVector = transform.position;
			
			// This seeds centre tracking with the tile the enemy was enabled on.
			_lastPositionCenter = MapManager.GetMapPos(transform);
		}

		public void OnDisable()
		{
			_enabled = false;
			// Tiles are released only after level generation has finished, and not once the map is
			// gone with its scene.
			if (Singleton<MapManager>.Instance != null && Singleton<MapManager>.Instance.LevelGenerationDone)
			{
				MiveRix.Singleton<MapManager>.Instance.CollisionManualLeave(_collisionObject, _lastPosition);

				if (_placeWalkable)
				{
					_collisionObject.RemoveMapElement(_lastPosition);
				}
			}
		}
		
		public void OnDrawGizmosSelected()
		{
		}

	}
}
