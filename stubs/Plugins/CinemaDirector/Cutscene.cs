// Stand-in for CinemaDirector: Cutscene plays for its duration over game time and raises CutsceneFinished; Skip jumps to its end.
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
        private int _skipFrame = -1;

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

        // Jumps to the end; the cutscene finishes on its next frame.
        public void Skip()
        {
            _runningTime = _duration;
            _skipFrame = Time.frameCount;
        }

        private void LateUpdate()
        {
            if (!_playing || Time.frameCount == _skipFrame)
            {
                return;
            }
            _runningTime += Time.deltaTime;
            if (_runningTime >= _duration)
            {
                _playing = false;
                if (CutsceneFinished != null)
                {
                    CutsceneFinished(this, new CutsceneEventArgs());
                }
            }
        }
    }
}
