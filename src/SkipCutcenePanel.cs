/*
 * Fades a skip-cutscene panel in on touch or mouse press and back out after input stops, and its
 * button tells CutsceneManager to skip the intro. Update runs a two-state machine over a
 * CanvasGroup's alpha using DOTween sequences. It kills any running sequence before starting the
 * next, so fades never overlap.
 */
using DG.Tweening;
using MiveRix;
using UnityEngine;
using UnityEngine.UI;
using AdvancedInspector;
using _WildCity.Map;

    public class SkipCutcenePanel : Singleton<SkipCutcenePanel>
	{
		#region enums
		private enum State
		{
			FadedOut,
			FadedIn
		}
		#endregion

		#region Inspector Fields

	    [SerializeField]
	    private float _timeTillSkip = 2f;

	    #endregion

		#region Fields
		private CanvasGroup _canvasGroup;
		private State _state;
		[Inspect, ReadOnly]
		private float _touchTime;
		private Sequence _tween;

		#region Life Cycle
		void Start()
		{
			_canvasGroup = this.GetComponent<CanvasGroup>();
			_canvasGroup.alpha = 0;

			// Hidden at once: the Singleton registered in Awake, and a later hide would undo the
			// intro showing the panel.
			gameObject.SetActive(false);
		}

		#region MonoBehaviour 
		public void Update()
		{
			//State handler
			switch (_state)
			{
				case State.FadedOut:
					if (Input.touchCount > 0 || Input.GetMouseButton(0))
					{
						if (_tween != null)
						{
							_tween.Kill();
						}

						_tween = DOTween.Sequence().Append(_canvasGroup.DOFade(1f, 0.2f));

						_state = State.FadedIn;
						// Each touch refreshes this one-second hold. Without input it counts down
						// by frame time, and once it reaches zero the panel waits one second, then
						// fades out over 0.3 s.
						_touchTime = 1f;
					}
					break;
				case State.FadedIn:
					if (Input.touchCount > 0 || Input.GetMouseButton(0))
						_touchTime = 1f;
					_touchTime -= Time.deltaTime;
					if (_touchTime <= 0)
					{
						if (_tween != null)
						{
							_tween.Kill();
						}

						_tween = DOTween.Sequence().AppendInterval(1f).Append(_canvasGroup.DOFade(0f, 0.3f));
						_state = State.FadedOut;
					}

					break;
			}
		}
		#endregion

		#endregion

		#region Button Callbacks
		public void SkipCutscene()
		{
			CutsceneManager.Instance.SkipIntroScene();
		}
		#endregion
		#endregion
	}
