/*
 * Plays the intro cutscene and announces its end through IntroCutsceneFinished. PlayIntro freezes
 * the player, disables the camera, shows the skip panel and instantiates the intro prefab, then
 * waits for the cutscene's finished event. The handler restores the camera and player, hides the
 * intro, raises the event and shows the tap tutorial. SkipIntroScene fast-forwards the running
 * cutscene with audio muted.
 */
using System;
using UnityEngine;
using CinemaDirector;
using MiveRix;

namespace _WildCity.Map
{
    class CutsceneManager : ScriptableSingleton<CutsceneManager>
    {
        [SerializeField]
        private Transform _introScenePrefab;

        public event Action IntroCutsceneFinished;

        private Cutscene _cutscene;
        private Transform _introSceneInstance;

        /// <summary>
        /// Static, so the flag is shared by all instances and lasts as long as the loaded app
        /// domain.
        /// </summary>
        private static bool _hasPlayedScene = false;
        public static bool HasPlayedScene
        {
            get { return _hasPlayedScene; }
        }

        public void PlayIntro()
        {
            // Replay is skipped only when the scene has already run and the cloud level is -1. In
            // that case the event still fires and the skip panel is hidden.
            if (HasPlayedScene && CloudOnce.CloudVariables.LevelReached == -1)
            {
                FinishIntroScene();
                return;
            }

            Singleton<Player>.Instance.IsDead = true;
            Singleton<CameraController>.Instance.DisableCam();
            Singleton<SkipCutcenePanel>.Instance.gameObject.SetActive(true);

            _introSceneInstance = Instantiate(_introScenePrefab);
            _cutscene = _introSceneInstance.GetComponentInChildren<Cutscene>();

            _cutscene.CutsceneFinished += CutsceneOnCutsceneFinished;
        }

        private void CutsceneOnCutsceneFinished(object sender, CutsceneEventArgs cutsceneEventArgs)
        {
            // Unsubscribes first, so the handler runs once per intro instance.
            _cutscene.CutsceneFinished -= CutsceneOnCutsceneFinished;
            Singleton<CameraController>.Instance.EnableCam();
            Singleton<Player>.Instance.IsDead = false;
            _introSceneInstance.gameObject.SetActive(false);
            FinishIntroScene();
            Singleton<TutorialManager>.Instance.ShowTapTutorial();

            // Marked as played only after a real finish, not on the early return in PlayIntro.
            _hasPlayedScene = true;
        }

        private void FinishIntroScene()
        {
            if (IntroCutsceneFinished != null)
            {
                IntroCutsceneFinished();
            }
            Singleton<SkipCutcenePanel>.Instance.gameObject.SetActive(false);
        }

        public void SkipIntroScene()
        {
            if (_cutscene)
            {
                // Muted during the skip so skipped audio is not heard; volume returns on the next
                // frame, run by the player since the finished intro is inactive.
                AudioListener.volume = 0;
                _cutscene.Skip();
                Singleton<Player>.Instance.DelayExec(0, () => AudioListener.volume = 1);
            }
        }

    }
}
