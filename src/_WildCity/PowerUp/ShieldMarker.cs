/*
 * Shows and hides the shield visual: Show turns the renderer on and grows it in, while Hide hides
 * it at once as end particles play against a collision plane that is switched off again once those
 * particles finish. The hit particle system and hit clip are exposed for other code to use.
 */
using DG.Tweening;
using MiveRix;
using UnityEngine;

namespace _WildCity.PowerUp
{
    public class ShieldMarker : Singleton<ShieldMarker>
    {
        [SerializeField] private MeshRenderer _renderer;
        [SerializeField] private AnimationCurve _showScaleCurve;
        [SerializeField] private float _showScaleTime = .5f;
        [SerializeField] private ParticleSystem _hitParticles;
        [SerializeField] private ParticleSystem _endParticles;
        [SerializeField] private AudioClip _hitAudioClip;
        [SerializeField] private GameObject _endParticleCollisinPlane;

        public ParticleSystem HitParticles
        {
            get { return _hitParticles; }
        }

        public AudioClip HitAudioClip
        {
            get { return _hitAudioClip; }
        }

        public void Show()
        {
            _renderer.enabled = true;
            // From() makes the tween run from a scale of 0.01 up to the current scale.
            transform.DOScale(0.01f, _showScaleTime)
                .From()
                .SetEase(_showScaleCurve);
        }

        public void Hide()
        {
            _endParticleCollisinPlane.SetActive(true);
            _endParticles.Play();
            this.DelayUntil(() => _endParticles == null || !_endParticles.IsAlive(), () =>
            {
                if (_endParticleCollisinPlane != null)
                {
                    _endParticleCollisinPlane.SetActive(false);
                }
            });
            _renderer.enabled = false;
        }
    }
}
