/*
 * Shield powerup. It shows the shield marker on start and hides it on end. TakeHit plays the
 * marker's hit particles and sound but does not end the powerup itself.
 */
using _WildCity.Data;
using MiveRix;
using UnityEngine;

namespace _WildCity.PowerUp
{
	public class ShieldPowerup : PowerupBase
	{
		public override PowerupType Type { get { return PowerupType.Shield; } }

		protected override void OnStart()
		{
			HapticFeedback();
			Singleton<ShieldMarker>.Instance.Show();
		}

		protected override void OnEnd()
		{
			Singleton<ShieldMarker>.Instance.Hide();
		}

		public void TakeHit()
		{
			Singleton<ShieldMarker>.Instance.HitParticles.Play();
			Singleton<AudioManager>.Instance.PlayEffect(Singleton<ShieldMarker>.Instance.HitAudioClip);
		}
	}
}
