/*
 * Carries the player on a platform that moves through the level, and sinks the platform's graphic
 * at both ends of its path. Collision callbacks and CheckOverrideJumpTarget attach or detach the
 * player and snap its jump landing onto one of the serialized standing spots. While the player is
 * attached, FixedUpdate moves it by the platform's own displacement each physics step. Every
 * attach or detach calls PlayerOnMeChanged, which plays a dip animation one physics step later.
 * Update uses the points stored by setDivePoints to sink the graphic.
 */
using System.Collections;
using System.Collections.Generic;
using _WildCity.Map;
using _WildCity.PowerUp;
using DG.Tweening;
using Google2u;
using MiveRix;
using UnityEngine;

namespace _WildCity.Enemies {
	public class MovingPlatform : MovingEnemyBase {
		
		/// <summary>
		/// True only while the player is attached. It stops the player being attached twice, and
		/// stops a player who is not here from being detached.
		/// </summary>
		protected bool _playerOnMe = false;
		private Vector3 _lastPos;

		[SerializeField] private List<Transform> _possiblePlayerLocations;
		[SerializeField] private Transform _playerJumpGraphicTransform;

		private int _diveOffset;

		public override Map.CollisionObjectType CollisionObjectType {
			get { return CollisionObjectType.MovingPlatform; }
		}

		public int DiveOffset {
			get { return _diveOffset; }
		}

		/// <summary>
		/// Always returns true. Nothing is attached while the player is dead, invincible or already
		/// on this platform. A player coming from another platform gets its jump landing moved to
		/// the standing spot nearest its map position. If the list is empty, the landing stays at
		/// that map position.
		/// </summary>
		public override bool CollisionObjectEntered(ICollisionObject other) {
			if (other.CollisionObjectType == CollisionObjectType.Player) {
				if (!Player.Instance.IsDead && !(PowerupManager.Instance.ActivePowerup is InvincibilityPowerup) && !Player.Instance.IsInvincible && !_playerOnMe) {
					if (!Player.Instance.SamePlatform(this)) {
						Vector3 playerMapPos = MapManager.GetMapPos(Player.Instance.transform).AsVector3;
						float minDistance = float.MaxValue;
						Vector3 bestPlatformPos = playerMapPos;
						foreach (Transform posTransform in _possiblePlayerLocations) {
							float distance = Vector3.Distance(posTransform.position, playerMapPos);
							if (distance < minDistance) {
								bestPlatformPos = posTransform.position;
								minDistance = distance;
							}
						}
						Player.Instance.OverrideJumpEndPos(bestPlatformPos);
					}
					Player.Instance.EnteredMovingPlatform(this);
					_playerOnMe = true;
					PlayerOnMeChanged();
				}
			}
			return true;
		}

		/// <summary>
		/// Set when the next jump lands back on this platform, so the collision exit caused by that
		/// jump does not detach the player.
		/// </summary>
		private bool _playerWillStayOnPlatform = false;
		public override void CollisionObjectLeft(ICollisionObject other) {
			if (other.CollisionObjectType == CollisionObjectType.Player && !(_playerWillStayOnPlatform) && _playerOnMe) {
				Player.Instance.LeftMovingPlatform(this);
				_playerOnMe = false;
				PlayerOnMeChanged();
			}
		}


		/// <summary>
		/// Returns the standing spot within 0.5 units of the point one unit from position along
		/// direction, and keeps the player attached through the normal entry path. Otherwise it
		/// detaches the player and returns null.
		/// </summary>
		public Vector3? CheckOverrideJumpTarget(Vector3 position, Vector3 direction) {
			if (PowerupManager.Instance.ActivePowerup is InvincibilityPowerup) {
				return null;
			}

			foreach (Transform posTransform in _possiblePlayerLocations) {
				float distance = Vector3.Distance(posTransform.position, position+direction.normalized);
				if (distance < 0.5) {
					_playerWillStayOnPlatform = true;
					CollisionObjectEntered(Player.Instance);
					return posTransform.position;
				}
			}
			_playerWillStayOnPlatform = false;
			if (_playerOnMe) {
				Player.Instance.LeftMovingPlatform(this);
				_playerOnMe = false;
				PlayerOnMeChanged();
			}
			return null;
		}

		/// <summary>
		/// _lastPos is saved after the player is moved, so each step carries the player by exactly
		/// the platform's movement since the previous step.
		/// </summary>
		protected override void FixedUpdate() {
			base.FixedUpdate();
			if (_playerOnMe) {
				if (Player.Instance.IsDead) {
					Player.Instance.LeftMovingPlatform(this);
					_playerOnMe = false;
					PlayerOnMeChanged();
				} else {
					Player.Instance.MoveOffset(transform.position - _lastPos);
				}
			}
			_lastPos = transform.position;


		}

		private Vector3 surfacePoint;
		private Vector3 divePoint;
		/// <summary>
		/// The graphic is reset every frame. Along the larger component of DistanceAxis it is
		/// lowered before surfacePoint and past divePoint, by one unit per five units of travel.
		/// Example: moving along +x with surfacePoint.x at 10, at x = 7 SetY gets (7 - 10) / 5 =
		/// -0.6.
		/// </summary>
		protected override void Update() {
			base.Update();
			if (_graphic == null) {
				return;
			}
			int diveOffset = 5;
			_graphic.localPosition = Vector3.zero;
			if (Mathf.Abs(DistanceAxis.x) > Mathf.Abs(DistanceAxis.z)) {
				if (DistanceAxis.x > 0) {
					if (transform.position.x < surfacePoint.x) {
						_graphic.position = transform.position.SetY((transform.position.x - surfacePoint.x)/ (diveOffset));
					} else if (transform.position.x > divePoint.x) {
						_graphic.position = transform.position.SetY((divePoint.x - transform.position.x)/ (diveOffset));
					}
				} else {
					if (transform.position.x > surfacePoint.x) {
						_graphic.position = transform.position.SetY((surfacePoint.x - transform.position.x)/ (diveOffset));
					} else if (transform.position.x < divePoint.x) {
						_graphic.position = transform.position.SetY((transform.position.x - divePoint.x)/ (diveOffset));
					}
				}
			} else {
				if (DistanceAxis.z > 0) {
					if (transform.position.z < surfacePoint.z) {
						_graphic.position = transform.position.SetY((transform.position.z - surfacePoint.z)/ (diveOffset));
					} else if (transform.position.z > divePoint.z) {
						_graphic.position = transform.position.SetY((divePoint.z - transform.position.z)/ (diveOffset));
					}
				} else {
					if (transform.position.z > surfacePoint.z) {
						_graphic.position = transform.position.SetY((surfacePoint.z - transform.position.z)/ (diveOffset));
					} else if (transform.position.z < divePoint.z) {
						_graphic.position = transform.position.SetY((transform.position.z - divePoint.z)/ (diveOffset));
					}
				}
			}
		}

		/// <summary>
		/// Puts the jump graphic back at rest, so no leftover dip remains.
		/// </summary>
		protected override void OnDisable() {
			base.OnDisable();
			if (_playerJumpGraphicTransform != null) {
				_playerJumpGraphicTransform.localPosition = Vector3.zero;
			}
		}

		protected virtual void PlayerOnMeChanged() {
			// Restarting by name merges several changes within one physics step into a single
			// check.
			StopCoroutine("CheckPlayerOnMeAnimation");
			StartCoroutine("CheckPlayerOnMeAnimation");
		}

		private Sequence _sequence;

		private bool _lastPlayerOnMe;
		/// <summary>
		/// Animates only if the attached state differs from the last one animated, so attaching and
		/// then detaching in the same step plays nothing. On landing it waits 0.15 s and then
		/// springs down to -0.15.
		/// </summary>
		private IEnumerator CheckPlayerOnMeAnimation() {
			yield return new WaitForFixedUpdate();
			if (_lastPlayerOnMe != _playerOnMe) {
				if (_sequence != null)
					_sequence.Kill();
				_sequence = DOTween.Sequence();
				if (_playerOnMe) {
					_sequence.AppendInterval(0.15f);
				}
				_sequence.Append(_playerJumpGraphicTransform.DOLocalMoveY(_playerOnMe ? -0.15f : 0f, 0.6f).SetEase(Ease.OutElastic));
			}
			_lastPlayerOnMe = _playerOnMe;
		}

		/// <summary>
		/// The point reached first in the direction of travel becomes surfacePoint. Points with
		/// equal X are compared by Y using DistanceAxis.z, and all others by X using
		/// DistanceAxis.x.
		/// </summary>
		public void setDivePoints(Point divePointLeft, Point divePointRight) {
			if (divePointLeft.X == divePointRight.X) {
				if (DistanceAxis.z > 0) {
					if (divePointLeft.Y < divePointRight.Y) {
						surfacePoint = divePointLeft;
						divePoint = divePointRight;
					} else {
						surfacePoint = divePointRight;
						divePoint = divePointLeft;
					}
				} else {
					if (divePointLeft.Y < divePointRight.Y) {
						surfacePoint = divePointRight;
						divePoint = divePointLeft;
					} else {
						surfacePoint = divePointLeft;
						divePoint = divePointRight;
					}
				}
			} else {
				if (DistanceAxis.x > 0) {
					if (divePointLeft.X < divePointRight.X) {
						surfacePoint = divePointLeft;
						divePoint = divePointRight;
					} else {
						surfacePoint = divePointRight;
						divePoint = divePointLeft;
					}
				} else {
					if (divePointLeft.X < divePointRight.X) {
						surfacePoint = divePointRight;
						divePoint = divePointLeft;
					} else {
						surfacePoint = divePointLeft;
						divePoint = divePointRight;
					}
				}
			}
		}
	}
}
