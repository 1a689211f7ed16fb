/*
 * Slow motion powerup that eases the global time scale toward a slow speed and back before it
 * ends, while desaturating materials and lowering the mixer pitch in step; OnEnd restores all of
 * them.
 */
using _WildCity.Data;
using MiveRix;
using UnityEngine;
using UnityEngine.Audio;

namespace _WildCity.PowerUp
{
    public class SlowMotionPowerup : PowerupBase
    {
        [SerializeField] private AudioMixer _audioMixer;
        [SerializeField] private float _slowMotionSpeed = .3f;
        [Space]
        [SerializeField] private float _slowDownTime = .3f;
        [SerializeField] private float _minPitch = .3f;
        [SerializeField] private float _minSaturation = .2f;
        public override PowerupType Type
        {
            get { return PowerupType.SlowMotion; }
        }
        private float _timeScaleVelocity = 0;

        protected override void OnUpdate()
        {
            // In the last _slowDownTime of remaining time the target returns to 1, so the ramp
            // back finishes before OnEnd.
            var timeScale = TimeLeft > _slowDownTime ? _slowMotionSpeed : 1f;
            // Smooth time is scaled by timeScale because SmoothDamp advances with the scaled delta
            // time, keeping the ramp roughly constant in real time.
            Time.timeScale = Mathf.SmoothDamp(Time.timeScale, timeScale, ref _timeScaleVelocity,
                _slowDownTime * Time.timeScale);
            Time.fixedDeltaTime = 0.03f * Time.timeScale;

            var saturationTarget = HeurekaGames.Extensions.Remap(Time.timeScale, 1, _slowMotionSpeed, 1, _minSaturation);
            ScriptableSingleton<MaterialSettings>.Instance.SetSlowmotionEffect(saturationTarget);
            
            var pitchnTarget = HeurekaGames.Extensions.Remap(Time.timeScale, 1, _slowMotionSpeed, 1, _minPitch);
            _audioMixer.SetFloat("Pitch", pitchnTarget);

        }

        protected override void OnEnd()
        {
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.03f * Time.timeScale;
            ScriptableSingleton<MaterialSettings>.Instance.SetSlowmotionEffect(1);
            _audioMixer.SetFloat("Pitch", 1);
        }
    }
}
