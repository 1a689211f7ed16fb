/*
 * Dash powerup. On start it blocks input, gives powerup invincibility for _dashDelay, plays the
 * warmup particles and turns the player to face forward. After _dashDelay the player dashes using
 * the level's value and Duration, and the main particles play. The dash's completion callback then
 * cancels the powerup.
 */
using _WildCity.Data;
using _WildCity.Procedual;
using MiveRix;
using UnityEngine;

namespace _WildCity.PowerUp
{
	public class DashPowerup : PowerupBase
	{
		[SerializeField] private float _dashDelay;
		
		public override PowerupType Type { get { return PowerupType.Dash; } }

		protected override void OnStart()
		{
			HapticFeedback();
			Player.Instance.BlockInput = true;
			Player.Instance.SetInvincibility(_dashDelay, InvincibilityType.Powerup);
			// The particle systems are optional, so each one is played only when it is assigned.
			if (DashMarker.Instance.ParticlesWarmup != null)
			{
				DashMarker.Instance.ParticlesWarmup.Play();
			}
			Player.Instance.RotateToFront();
			Player.Instance.DelayExec(_dashDelay, () =>
			{
				Player.Instance.DoDash(GetValueForPowerupLevel(),Duration, () =>
				{
					Cancel();
					Debug.Log("Done");
				});
				if (DashMarker.Instance.Particles != null)
				{
					DashMarker.Instance.Particles.Play();
				}
			});
		}

		public override void DoUpdate()
		{
		}

		protected override void OnEnd()
		{
		}
	}
}
