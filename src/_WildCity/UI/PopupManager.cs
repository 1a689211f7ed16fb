/*
 * Drives one modal popup with text, icons and an OK button, plus a passive window that shows text
 * until a caller-given condition holds. DoPopupWindow stores the single onFinished callback, may
 * freeze time, opens and animates the window, and records the unscaled open time. The OK button
 * closes the popup through Close, which restores time and runs the callback. Instance points to
 * the most recently enabled manager.
 */
using System;
using _WildCity.Data;
using SmartLocalization;
using MiveRix;
using UnityEngine;
using UnityEngine.UI;

namespace _WildCity.UI
{
	public class PopupManager : MonoBehaviour 
	{
		[SerializeField] private GameObject _popupWindowObject;
		[SerializeField] private Text _popupText;
		[SerializeField] private Image[] _icons;
		[SerializeField] private Button _okButton;
		[SerializeField] private AudioClip _popupAudio;
				
		/// <summary>
		/// Only one callback is kept, so opening a popup over another replaces the earlier one's
		/// onFinished.
		/// </summary>
		private Action _onFinished;

		/// <summary>
		/// Set while a shown popup keeps time frozen; Close sets timeScale back to 1.
		/// </summary>
		private bool _freezingTime;

		private float _lastOpendTime;

		[SerializeField] private GameObject _passiveWindowObject;
		[SerializeField] private Text _passiveWindowText;
		
		public static PopupManager Instance;
		
		private void OnEnable()
		{
			Instance = this;
		}

		private void OnDisable()
		{
			// Instance is cleared only if no other manager has been enabled since.
			if (Instance == this)
				Instance = null;
		}

		private void Start()
		{
			_okButton.onClick.AddListener(OnButton);
		}

		public bool IsShown()
		{
			return _popupWindowObject != null && _popupWindowObject.activeInHierarchy;
		}

		public void DoPopupWindow(string text, Sprite[] sprites = null, Action onFinished = null, bool freezeTime = false)
		{
			_onFinished = onFinished;

			// Time stays frozen until Close, also when another popup takes this one's place. Close
			// sets timeScale back to 1 before the caller's onFinished, which may freeze it again.
			if (freezeTime)
			{
				Time.timeScale = 0;
				_freezingTime = true;
			}	
			
			_popupWindowObject.SetActive(true);
			
			Animator ani = _popupWindowObject.GetComponentInChildren<Animator>(true);
			if (ani != null)
			{
				ani.SetTrigger("show");
			}

			AudioManager.Instance.PlayEffect(_popupAudio);
			
			_popupText.text = text;
			for (int i = 0; i < _icons.Length; i++)
			{
				// Sprites beyond the icon count are ignored, and icons without a sprite get null.
				if (sprites != null && i < sprites.Length)
				{
					_icons[i].sprite = sprites[i];
				}
				else
				{
					_icons[i].sprite = null;
				}
			}

			// Unscaled time keeps the tap guard working while timeScale is 0.
			_lastOpendTime = Time.unscaledTime;
		}
		
		public void DoPassiveWindow(string text, Func<bool> closeFunction, Action onFinished = null)
		{
			_passiveWindowObject.SetActive(true);
			
			Animator ani = _passiveWindowObject.GetComponentInChildren<Animator>(true);
			if (ani != null)
			{
				ani.SetTrigger("show");
			}
			
			_passiveWindowText.text = text;

			// closeFunction goes to DelayUntil with an action that hides the window and then runs
			// onFinished. The passive window neither freezes time nor touches the modal popup's
			// callback.
			this.DelayUntil(closeFunction, () =>
			{
				_passiveWindowObject.SetActive(false);
				if (onFinished != null)
					onFinished();
			});
		}
		
		public void DoPowerupTutorialPopup(PowerupType powerup, Action onFinished = null, bool freezeTime = false)
		{
			string text = LanguageManager.Instance.GetTextValue("Description.Powerups." + powerup.ToString() + ".Short") + "\n\n" + LanguageManager.Instance.GetTextValue("Tutorial.Powerup.CTA.Passive");
			DoPopupWindow(text, null, onFinished, freezeTime);
		}

		private void OnButton()
		{
			// Taps within 0.4 seconds of opening are ignored: if the popup opened at 10.0, a tap
			// at 10.3 does nothing and one at 10.5 closes it. Calling Close directly skips this
			// guard.
			if (Time.unscaledTime - _lastOpendTime < 0.4f)
				return;
			
			Close();
		}
		
		public void Close()
		{
			_popupWindowObject.SetActive(false);
			if (_freezingTime)
			{
				_freezingTime = false;
				Time.timeScale = 1;
			}
			if (_onFinished != null)
			{
				_onFinished();
			}
		}
	}
}
