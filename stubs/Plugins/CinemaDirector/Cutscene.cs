// Stand-in for CinemaDirector: Cutscene plays for its duration over game time and raises CutsceneFinished; Skip ends it at once.
using System;
using UnityEngine;

namespace CinemaDirector
{
    public class CutsceneEventArgs : EventArgs { }

    public delegate void CutsceneHandler(object sender, CutsceneEventArgs e);

    public class Cutscene : MonoBehaviour
    {
        [SerializeField] private float _duration = 30f;

        private float _runningTime;
        private bool _playing;

        public event CutsceneHandler CutsceneFinished;

        // The cutscene starts as soon as its prefab is in the scene.
        private void Start()
        {
            Play();
        }

        public void Play()
        {
            _runningTime = 0f;
            _playing = true;
        }

        // Jumps to the end and finishes there.
        public void Skip()
        {
            if (!_playing)
            {
                return;
            }
            _runningTime = _duration;
            Finish();
        }

        private void LateUpdate()
        {
            if (!_playing)
            {
                return;
            }
            _runningTime += Time.deltaTime;
            if (_runningTime >= _duration)
            {
                Finish();
            }
        }

        private void Finish()
        {
            _playing = false;
            if (CutsceneFinished != null)
            {
                CutsceneFinished(this, new CutsceneEventArgs());
            }
        }
    }
}
