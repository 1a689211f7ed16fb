/*
 * A map trigger that turns the player onto its curve at most once. The turn happens either as soon
 * as the player enters or, in TurnOnPlayerTurn mode, when the player tries to leave while jumping
 * toward the curve's side. Both paths do nothing if the camera already follows this curve.
 */
using MiveRix;
using UnityEngine;

namespace _WildCity.Procedual.Sections
{
	internal class CameraTurnTrigger : PlayerTrigger
	{
		private readonly Curve _curve;

		public enum TurnTriggerMode
		{
			TurnOnPlayerTurn,
			TurnInstantly
		}

		private readonly TurnTriggerMode
			_turnTriggerMode;

		private bool _wasFired;

		/// <summary>
		/// Shared by every trigger. OnPlayerTryLeave matches up with a curve whose IsRightDirection
		/// is false and right with one whose IsRightDirection is true.
		/// </summary>
		public static Vector2 CurrentPlayerJumpDirection { get; set; }

		public CameraTurnTrigger(ISectionPlacement sectionPlacement,
			Map.Point position, Curve curve, TurnTriggerMode turnTriggerMode)
			: base(sectionPlacement, position)
		{
			_curve = curve;
			_turnTriggerMode = turnTriggerMode;
		}

		protected override void OnPlayerEnter()
		{
			if (MiveRix.Singleton<CameraController>.Instance.CurrentCurve == _curve)
				return;

			if (_turnTriggerMode == TurnTriggerMode.TurnInstantly && !_wasFired)
			{
				DoTurn();
				_wasFired = true;
			}
		}

		protected override void OnPlayerTryLeave()
		{
			if (MiveRix.Singleton<CameraController>.Instance.CurrentCurve == _curve)
				return;

			if (_turnTriggerMode == TurnTriggerMode.TurnOnPlayerTurn)
			{
				if ((CurrentPlayerJumpDirection == Vector2.up && !_curve.IsRightDirection) ||
				    CurrentPlayerJumpDirection == Vector2.right && _curve.IsRightDirection)
				{
					if (!_wasFired)
					{
						// The turn is deferred to the camera controller's next fixed update rather
						// than run inside the trigger callback.
						MiveRix.Singleton<CameraController>.Instance.DelayExecNextFixedUpdate(DoTurn);
						_wasFired = true;
					}
				}
			}
		}

		private void DoTurn()
		{
			MiveRix.Singleton<Player>.Instance.Turn(_curve);
		}
	}
}
