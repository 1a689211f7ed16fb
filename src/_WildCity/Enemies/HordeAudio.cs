/*
 * A Car whose despawn waits for its child AudioSource to fade to silence. Awake stores the
 * starting volume, and Init restores it and clears the fading flag, so an instance reused from the
 * pool plays at full volume again.
 */
using DG.Tweening;
using UnityEngine;

namespace _WildCity.Enemies
{
    public class HordeAudio : Car
    {
        private AudioSource _audioSource;
        private float _volume;
        private bool _fading;

        private void Awake()
        {
            _audioSource = GetComponentInChildren<AudioSource>();
            _volume = _audioSource.volume;
        }

        protected override void Init(int distanceToMove)
        {
            base.Init(distanceToMove);
            _audioSource.volume = _volume;
            _fading = false;
        }

        public override void DestroyObject()
        {
            // Despawning waits for a one-second fade-out of the audio, started once.
            if (_fading)
                return;
            _fading = true;
            _audioSource
                .DOFade(0, 1)
                .OnComplete(
                    base.DestroyObject
                );
        }
    }
}
