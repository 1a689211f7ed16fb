using _WildCity.Data;
using _WildCity.PowerUp;
using DG.Tweening;
using MiveRix;
using UnityEngine;
using UnityEngine.UI;

namespace _WildCity.UI
{
    /// <summary>
    /// In-game display of the active power-up: its icon and a bar of the time that is left.
    /// </summary>
    public class PowerupUI : Singleton<PowerupUI>
    {
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private Image _icon;
        [SerializeField] private Image _timeBar;
        [SerializeField] private float _fadeTime = 0.3f;

        private Sequence _tween;

        private void Start()
        {
            _canvasGroup.alpha = 0;
        }

        private void Update()
        {
            var powerup = Singleton<PowerupManager>.Instance.ActivePowerup;
            if (powerup != null)
            {
                _timeBar.fillAmount = 1 - powerup.Progress;
            }
        }

        public void DoFadeIn(PowerupType type)
        {
            _icon.sprite = ScriptableSingleton<PowerupSettings>.Instance.GetSprite(type);
            _timeBar.fillAmount = 1;
            Fade(1);
        }

        public void DoFadeOut()
        {
            Fade(0);
        }

        private void Fade(float alpha)
        {
            // The running fade is killed first so two fades never fight over alpha.
            if (_tween != null)
            {
                _tween.Kill();
            }
            _tween = DOTween.Sequence().Append(_canvasGroup.DOFade(alpha, _fadeTime));
        }
    }
}
