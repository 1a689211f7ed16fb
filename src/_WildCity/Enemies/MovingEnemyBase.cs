/*
 * Moves an enemy across the tile grid, either continuously at a set speed or in repeated hops
 * shaped by animation curves, then despawns it after a given distance and animates its
 * destruction. Init records the hop length, start rotation and start coordinate, and Run starts
 * the first hop through DoJump. Each FixedUpdate advances the current hop and starts the next one
 * when it ends, while Update despawns the enemy once DistanceTraveled passes the limit. Child
 * CollisionPlaceHelpers register here and have their tiles released in SetDestroyed.
 */
using System.Linq;

using AdvancedInspector;
using DG.Tweening;
using PathologicalGames;
using MiveRix;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using _WildCity.Map;
using _WildCity.Procedual;


namespace _WildCity.Enemies
{
	public abstract class MovingEnemyBase : EnemyBase, ICollisionDestroyable
	{
		[SerializeField, Tab(InspectorTab.Generic)]
		private AnimationCurve _destructionY;

		[SerializeField, Tab(InspectorTab.Generic)]
		private AnimationCurve _upCurve;

		[SerializeField, Tab(InspectorTab.Generic)]
		private AnimationCurve _forwardCurve;

		[SerializeField, Tab(InspectorTab.Generic)]
		private bool _constantMovement;

		[SerializeField, Tab(InspectorTab.Generic), RangeValue(0, 10f)]
		private RangeFloat _destructionRandomSideways = new RangeFloat(3f, 6f);

		[SerializeField, Tab(InspectorTab.Generic), RangeValue(0, 900f)]
		private RangeFloat _destructionRandomRotation = new RangeFloat(180f, 360f);

		[SerializeField, Tab(InspectorTab.Generic)]
		private AudioClip _destructionSound;
		[SerializeField, RangeValue(-3, 2)]
		private RangeFloat _destructionSoundPitch = new RangeFloat(1f, 1f);

		[SerializeField, Tab(InspectorTab.Generic)]
		private ParticleSystem _destructionParticlePrefab;
		[SerializeField, Tab(InspectorTab.Generic)]
		private ParticleSystem _destructionParticlePrefabOptionalAlternative;

		[SerializeField, Tab(InspectorTab.Collision)]
		private int _collisionWidth;
		[SerializeField, Tab(InspectorTab.Collision)]
		private int _collisionLength;

		[SerializeField, Tab(InspectorTab.Generic)]
		protected Transform _graphic;

		/// <summary>
		/// The heading is in degrees about the y axis: 0 moves along +z and 90 along +x, as the
		/// sine and cosine pairs below compute.
		/// </summary>
		protected float _direction;
		protected bool _rotateWithDirection = true;

		private float Direction { get { return _direction; } }
		public Vector3 DistanceAxis { get { return _distanceAxis; } }
		protected Vector3 _distanceAxis;

		public float DistanceTraveled
		{
			// Distance is measured only along the heading's dominant axis, starting from the
			// coordinate recorded in Init. For example, heading 90, starting at x 2 and now at x
			// 7.5, gives 5.5.
			get { return Mathf.Abs(GetMovementAxisPosition() - _movementAxisStartPosition); }
		}

		[HideInInspector]
		protected float SpeedMultiplier = 1;

		protected SectionDirection _sectionDirection;

		protected float _timeAlive = 0;
		protected bool _wasVisible = false;

		private float _jumpTimeTotal;
		private float _jumpTime;
		private Vector3 _startJump;
		/// <summary>
		/// When set, this overrides Direction in every direction calculation; Run clears it, and so
		/// does FixedUpdate when no hop is running.
		/// </summary>
		private float? _tempDirection;
		private bool _upOnly;
		private Quaternion _targetRotation;
		private float _rotationOffset;
		private float _jumpCalc;
		private bool _stopOnNextTile;
		private Transform _transform;
		private float _startY;
		private float _startTimeOffset;
		private float _movementAxisStartPosition;
		private List<CollisionPlaceHelper> _collisionPlaceHelpers = new List<CollisionPlaceHelper>();
		private int _distanceToMove;
		/// <summary>
		/// Holds the elements this enemy put on the map, keyed by tile, so RemoveMapElement only
		/// takes away its own elements and each tile gets at most one.
		/// </summary>
		private Dictionary<Point, MapElement> _placedMapElements = new Dictionary<Point, MapElement>();

		protected virtual bool DrownInWater { get { return true; } }
		private bool _doDrown;

		
		protected virtual void Update()
		{
			if (DistanceTraveled > _distanceToMove)
			{
				DestroyObject();
			}
		}
		
		protected virtual void FixedUpdate()
		{
			if (Destroyed)
				return;

			const float deg2Rad = Mathf.PI / 180;

			float dirX = Mathf.Sin(deg2Rad * (_tempDirection ?? Direction));
			float dirZ = Mathf.Cos(deg2Rad * (_tempDirection ?? Direction));

			if (_constantMovement)
			{
				var pos = transform.position;
				if (_startTimeOffset > 0)
					_startTimeOffset = 0;

				pos.x += dirX * SpeedMultiplier * Time.deltaTime;
				pos.z += dirZ * SpeedMultiplier * Time.deltaTime;
				// Height follows the up curve at the fraction of the current tile already crossed,
				// so the curve repeats once per tile.
				pos.y = _startJump.y + _upCurve.Evaluate(GetMovementFactor());
				transform.position = pos;
			}
			else
			{
				if (_jumpTime <= 0)
				{
					_tempDirection = null;
					return;
				}
				// _jumpTime counts down from _jumpTimeTotal at |SpeedMultiplier| per second, and
				// timeForCurve is the time already elapsed. For example, total 0.5, speed 2 and
				// delta 0.02 remove 0.04 per step, so the hop takes about 13 steps.
				_jumpTime = Mathf.MoveTowards(_jumpTime, 0, Time.deltaTime*Mathf.Abs(SpeedMultiplier));
				var timeForCurve = _jumpTimeTotal - _jumpTime;
				var moveBy = _startJump;

				if (!_upOnly)
				{
					// A negative speed flips the forward offset, which moves the enemy backwards
					// along its heading while the curves still play forwards.
					float xOffsetMultiplier = Mathf.Sign(SpeedMultiplier);
					moveBy.x = _startJump.x + (dirX * _forwardCurve.Evaluate(timeForCurve) * xOffsetMultiplier);
					moveBy.z = _startJump.z + (dirZ * _forwardCurve.Evaluate(timeForCurve) * xOffsetMultiplier);
				}
				moveBy.y = _startJump.y + _upCurve.Evaluate(timeForCurve);
				_transform.position = moveBy;

				if (_rotateWithDirection)
				{
					_transform.rotation = Quaternion.Lerp(transform.rotation, _targetRotation, timeForCurve / _jumpTimeTotal);
				}

				if (_jumpTime <= 0)
				{
					_upOnly = false;
					Run();
				}
			}

			if (_stopOnNextTile)
			{
				// offset is 0 for an odd _collisionLength and 0.5 for an even one. The test passes
				// when the dominant-axis coordinate lies within 0.1 of a whole number (odd) or of
				// a half (even). For example, length 3 at z 4.05 gives ||0.05-0.5|-0.5| = 0.05 <=
				// 0.1.
				var offset = 0.5f - (_collisionLength % 2) * 0.5f;
				var mX = Mathf.Abs(dirX) > Mathf.Abs(dirZ);

				var dir = mX ? transform.position.x : transform.position.z;
				var difForCenter = Mathf.Abs(dir % 1);
				
				if (Mathf.Abs(Mathf.Abs(Mathf.Abs(difForCenter - 0.5f) - 0.5f) - offset) <= 0.1f)
				{
					_destroyed = true;
				}
			}
		}

		private float GetMovementAxisPosition()
		{
			const float deg2Rad = Mathf.PI / 180;
			var dirX = Mathf.Sin(deg2Rad * (_tempDirection ?? Direction));
			var dirZ = Mathf.Cos(deg2Rad * (_tempDirection ?? Direction));
			bool mX = Mathf.Abs(dirX) > Mathf.Abs(dirZ);
			return mX ? transform.position.x : transform.position.z;
		}

		protected virtual void OnDisable()
		{
			// Resets movement and destruction state, so the next enable starts with no running
			// hop, no stop request and no destroyed flag.
			_jumpTime = 0;
			_upOnly = false;
			_destroyed = false;
			_wasVisible = false;
			_timeAlive = 0;
			_stopOnNextTile = false;
			if (_graphic != null)
				_graphic.localPosition = Vector3.zero;
		}

		public void SetGraphicOffset(Vector3 offset)
		{
			if(_graphic != null)
				_graphic.localPosition = offset;
		}
		
		public virtual void SetStartDirection(float dir, Vector3 offset = default(Vector3))
		{
			_direction = dir;
			_distanceAxis = new Vector3(Mathf.Sin(Mathf.Deg2Rad*_direction), 0, Mathf.Cos(Mathf.Deg2Rad * _direction));
			transform.position += offset;
		}
		
		[Tab(InspectorTab.Collision)]
		[Inspect]
		private void GenerateCollisionObjects()
		{
			if (transform.FindChild("CollisionObjects") == null)
			{
				var collisionObjectsHolder = new GameObject("CollisionObjects");
				var collisionTrans = collisionObjectsHolder.transform;
				collisionTrans.parent = transform;
				collisionTrans.localPosition = Vector3.zero;
				collisionTrans.localScale = Vector3.one;

				// Lays out a _collisionWidth by _collisionLength grid of helpers centred on the
				// enemy. Width 3 gives xOffset 2 - 3 = -1 and local x -1, 0, 1; width 2 gives -0.5
				// and local x -0.5, 0.5.
				float halfWidth = (_collisionWidth + 1)/2f;
				float xOffset = halfWidth - _collisionWidth;
				float halfLength = (_collisionLength + 1)/2f;
				float zOffset = halfLength - _collisionLength;

				for (int x = 0; x < _collisionWidth; x++)
				{
					for (int z = 0; z < _collisionLength; z++)
					{
						var go = new GameObject("CollisionObject_" + x + "_" + z, typeof (CollisionPlaceHelper));
						go.transform.parent = collisionTrans;
						go.transform.localPosition = new Vector3(x + xOffset, 0, z + zOffset);
						go.transform.localScale = Vector3.one;
					}
				}
			}
		}
		
		public void InitAndRun(int distanceToMove)
		{
			Init(distanceToMove);
			Run();
		}

		public override void SetDestroyed()
		{
			base.SetDestroyed();
			// Helpers release their tiles and walkable elements at once, and their cleared
			// _enabled flag stops any further tile reports.
			for(int i = 0; i < _collisionPlaceHelpers.Count; i++)
			{
				_collisionPlaceHelpers[i].OnDisable();
			}
			// The coroutine needs an active object; when the object is inactive, no death
			// animation or DestroyObject call happens here.
			if (isActiveAndEnabled)
			{
				StartCoroutine(DestroyAnim());
			}
		}
		
		private IEnumerator DestroyAnim()
		{
			MiveRix.Singleton<AudioManager>.Instance.PlayEffect(_destructionSound, MiveRix.UnityUtils.RandomBetween(_destructionSoundPitch));
			if (_destructionParticlePrefab != null)
			{
				if (_destructionParticlePrefabOptionalAlternative != null && Random.value > 0.5f)
				{
					PoolManager.Pools["Particles"].Spawn(_destructionParticlePrefabOptionalAlternative, transform.position,
							_destructionParticlePrefabOptionalAlternative.transform.rotation).Play();
				}
				else
				{
					PoolManager.Pools["Particles"].Spawn(_destructionParticlePrefab, transform.position,
						_destructionParticlePrefab.transform.rotation).Play();
				}
			}
			// The enemy is removed at once, with no animation, when the curve has fewer than two
			// keys or when its logical row, lowered by 3, is at or below the camera's bottom row.
			var logicalPosition = MapManager.Instance.CurveMap.GetLogicalPositionForStreetWorlPos(MapManager.GetMapPos(transform)) - 3;
			if (_destructionY.keys.Length < 2 || logicalPosition <= CameraNotifier.Instance.CurrentBottomLogicalPosition)
			{
				DestroyObject();
				yield break;
			}

			OnStartDeathAnim();
				
			var lastFrame = _destructionY.keys.Last();
			var totalTime = lastFrame.time;
			var time = 0f;
			var startPos = transform.position;
			// A random unit vector is mapped from 0..1 into the configured range, and its x and y
			// parts become the x and z drift per second.
			var randomRange = MiveRix.UnityUtils.Map(Random.onUnitSphere, 0, 1, _destructionRandomSideways.min, _destructionRandomSideways.max);
			var randomX = randomRange.x;
			var randomZ = randomRange.y;
			float rotationx = MiveRix.UnityUtils.RandomBetween(_destructionRandomRotation);
			if (Random.value < .5)
				rotationx *= -1;
			float rotationy = MiveRix.UnityUtils.RandomBetween(_destructionRandomRotation);
			if (Random.value < .5)
				rotationy *= -1;
			float rotationz = MiveRix.UnityUtils.RandomBetween(_destructionRandomRotation);
			if (Random.value < .5)
				rotationz *= -1;

			transform.DOLocalRotate(new Vector3(rotationx, rotationy, rotationz), totalTime, RotateMode.LocalAxisAdd);

			while (time < totalTime)
			{
				time = Mathf.MoveTowards(time, totalTime, Time.deltaTime);
				var pos = startPos;
				pos.y += _destructionY.Evaluate(time);
				// startPos itself is advanced, so the drift accumulates frame by frame, while y is
				// always the curve value above the starting height.
				pos.x = startPos.x += randomX * Time.deltaTime;
				pos.z = startPos.z += randomZ * Time.deltaTime;
				transform.position = pos;
				yield return null;
			}
			DestroyObject();
		}
		
		void Run()
		{
			if (_jumpTime > 0)
				return;

			if (_rotateWithDirection)
			{
				_targetRotation = Quaternion.Euler(0f, Direction + _rotationOffset, 0);	
			}
			_tempDirection = null;
			DoJump();
		}

		protected virtual void OnStartDeathAnim() { }
		
		public virtual void SetSpeedMultiplier(float newSpeed)
		{
			SpeedMultiplier = newSpeed;
		}

		protected void DoJump()
		{
			_jumpTime = _jumpTimeTotal;
			if(_doDrown)
				_doDrown = false;

			// A start offset shortens only the first hop and keeps the current position. Without
			// one, the enemy snaps to its tile's grid position before hopping.
			if (_startTimeOffset > 0)
			{
				_jumpTime -= _startTimeOffset;
				_startTimeOffset = 0;
			}
			else
			{
				transform.position = MapManager.GetMapPos(transform).AsVector3;
			}
			_startJump = transform.position;
		}

		public void PlaceMapElement(Point point, MapElement mapElement)
		{
			// Skips a tile that already holds an element from this enemy, and any tile the map
			// reports as empty.
			if (_placedMapElements.ContainsKey(point))
				return;

			if(MapManager.Instance.IsEmpty(point.X, point.Y))
				return;

			_placedMapElements.Add(point, mapElement);
			MapManager.Instance.AddElement(mapElement, point);
		}

		public void RemoveMapElement(Point point)
		{
			MapElement elementToRemove;
			if (_placedMapElements.TryGetValue(point, out elementToRemove))
			{
				MapManager.Instance.RemoveElement(elementToRemove, point);
			}
			_placedMapElements.Remove(point);
		}
		public override bool CollisionObjectEntered(_WildCity.Map.ICollisionObject other)
		{
			return base.CollisionObjectEntered(other);
		}

		public virtual void RegisterCollisionHelper(CollisionPlaceHelper collisionPlaceHelper)
		{
			_collisionPlaceHelpers.Add(collisionPlaceHelper);
		}

		public void SetStartTimeOffset(float timeOffset)
		{
			_startTimeOffset = timeOffset;
		}

		public void SimulateTime(float timeOffset)
		{
			const float deg2Rad = Mathf.PI / 180;
			var dirX = Mathf.Sin(deg2Rad * (_tempDirection ?? Direction));
			var dirZ = Mathf.Cos(deg2Rad * (_tempDirection ?? Direction));

			// Moves the enemy along its heading as if timeOffset seconds had passed, then sets the
			// remaining hop time from the tile fraction. For example, total 0.5 at fraction 0.3
			// leaves _jumpTime at 0.15.
			transform.position += new Vector3(dirX * SpeedMultiplier * timeOffset, 0, dirZ * SpeedMultiplier * timeOffset);
			_jumpTime = GetMovementFactor() % 1 * _jumpTimeTotal;
		}

		public void SetSectionDirection(SectionDirection sectionDirection)
		{
			_sectionDirection = sectionDirection;
		}

		protected float GetMovementFactor()
		{
			const float deg2Rad = Mathf.PI / 180;

			float dirX = Mathf.Sin(deg2Rad * (_tempDirection ?? Direction));
			float dirZ = Mathf.Cos(deg2Rad * (_tempDirection ?? Direction));

			bool mX = Mathf.Abs(dirX) > Mathf.Abs(dirZ);

			float dir = mX ? dirX : dirZ;

			// Repeat keeps the fraction in [0,1) for negative coordinates too. For a negative
			// heading the fraction is flipped so it counts progress in the travel direction: x
			// 3.25 gives 0.25 moving +x and 0.75 moving -x.
			float difForCenter = Mathf.Repeat(mX ? transform.position.x : transform.position.z, 1f);

			if (dir < 0)
			{
				difForCenter = 1 - difForCenter;
			}

			return difForCenter;
		}

		public string SpawnerName { get { return _spawnerName; } }

		protected void StopOnNextTile()
		{
			_stopOnNextTile = true;
		}

		protected override void Init(int distanceToMove)
		{
			base.Init(distanceToMove);
			_startY = transform.position.y;
			_transform = GetComponent<Transform>();
			// Hop length is the time of the forward curve's last key, so the curve needs at least
			// one key.
			_jumpTimeTotal = _forwardCurve.keys[_forwardCurve.keys.Length - 1].time;
			if (_rotateWithDirection)
			{
				_transform.rotation = Quaternion.Euler(0, Direction, 0);
			}

			// The axis is chosen from the current Direction, so SetStartDirection must come first
			// for the measured axis to match the heading.
			_movementAxisStartPosition = GetMovementAxisPosition();
			_distanceToMove = distanceToMove;
		}

		public float TimeToDespawnPoint
		{
			// Remaining distance divided by speed: limit 10, travelled 4 and speed 2 give 3
			// seconds.
			get { return (_distanceToMove - DistanceTraveled) / SpeedMultiplier; }
		}
	}
}
