/*
 * Controls the diamond box button. It unlocks only when the player has used enough powerups and
 * the cloud-saved PowerupBoxAvailable time has passed. The needed count comes from a per-level
 * config list indexed by the number of boxes opened so far. Init computes that count once
 * PlayerInventory has loaded, and the refresh coroutine waits for Init before updating the
 * countdown, progress bar and open label each second. A click opens a "Diamond" box, resets the
 * used count, counts the opened box, restarts the timer and saves.
 */
using System;
using System.Collections;
using CloudOnce;
using Google2u;
using UnityEngine;
using UnityEngine.UI;
using MiveRix;
using _WildCity.Rewards;


	public class PowerupBoxUI : MiveRix.Singleton<PowerupBoxUI>
	{
		#region Inspector Fields

		[SerializeField]
        private Text _diamondCountText;

		[SerializeField]
        private Image _fill;

		[SerializeField]
		private THButton _button;

		[SerializeField]
        private Text _CountdownText;

		[SerializeField]
        private GameObject _progressParent;

		[SerializeField]
        private GameObject _openTextGameobject;

		[SerializeField]
        private GameObject _highlight;

		[SerializeField]
        private GameObject _activateOnActive;

		[SerializeField]
		private RectTransform _tooltipPosition;

		#endregion
        /// <summary>
        /// Set by Init. DoUpdate spins until it is true, so _powerupsNeeded is never compared while
        /// still unset.
        /// </summary>
        private bool _init;

		#region Fields

        private int _powerupsNeeded;

		#endregion

		#region Properties

		public bool PowerupBoxAvaiable
		{
			// Mirrors the button, so it stays false until the refresh loop has found both unlock
			// conditions met.
			get{ return _button.interactable; }
		}

		#endregion

		#region Life Cycle

		void Start()
		{
			// The button starts locked; within this class, only DoUpdate enables it.
			_button.interactable = false;
			_button.onClick.AddListener(OnClick);
			_button.OnDisabledClick.AddListener(OnDisabledClick);
		}

		private void OnEnable()
		{
			// If inventory data is not loaded yet, Init waits for the Loaded event.
			if (PlayerInventory.HasLoaded)
			{
                Init();
			}
			else
			{
				PlayerInventory.Loaded += Init;
			}

            StartCoroutine(DoUpdate());
		}

		#endregion

		void OnDisabledClick()
		{
			TooltipManager.Instance.Show("Tooltip.PowerupBox", _tooltipPosition.position, new Vector2(.5f, 1f));
		}

		#region Button Callbacks

		void OnClick()
		{
		    _highlight.SetActive(false);

            RewardBoxesInventory.Instance.OpenBox(RewardBoxFactory.CreateGenericRewardBox("Diamond"), true);

            // Resetting used powerups and counting the opened box moves the requirement to the
            // next config entry.
            CloudVariables.PowerupsUsed = 0;
            CloudVariables.PowerupBoxesOpened++;
            CloudVariables.PowerupBoxAvailable = DateTime.Now.AddMinutes(GSTimingConfig.Instance.GetRow(GSTimingConfig.rowIds.PowerupBoxTime)._TimeInMinutes);

		    // Recomputes the requirement right away, so the bar shows 0 out of the new target
		    // before the next tick.
		    UpdateCountAndBar();
            _button.interactable = false;
            CloudManager.Instance.Save();
		}
		#endregion

		#region Coroutines
		private IEnumerator DoUpdate()
		{
		    while (!_init)
		    {
		        yield return null;
		    }
            _button.interactable = false;
			yield return null;

			while (true)
			{

			    // Two conditions gate the button: the used count has reached the target, and the
			    // timer is at or below zero.
			    var enoughPowerupsUsed = CloudVariables.PowerupsUsed >= _powerupsNeeded;
			    var timeToUnlock = CloudVariables.PowerupBoxAvailable.Subtract(DateTime.Now);

			    if (enoughPowerupsUsed)
			    {
			        if (timeToUnlock.TotalSeconds <= 0)
			        {
			            _CountdownText.gameObject.SetActive(false);
                        _button.interactable = true;
			            _progressParent.SetActive(false);
			            _openTextGameobject.SetActive(true);
			        }
			        else
			        {
			            _CountdownText.gameObject.SetActive(true);
			            _button.interactable = false;
			            _CountdownText.text = timeToUnlock.ToReadable(true, true);
			            _progressParent.SetActive(true);
			            _openTextGameobject.SetActive(false);
			        }
			    }
			    else
			    {
			        // Not enough powerups: the countdown shows while the timer runs, the progress
			        // bar shows otherwise, and the button stays locked.
			        if (timeToUnlock.TotalSeconds <= 0)
			        {
			            _CountdownText.gameObject.SetActive(false);
			            _progressParent.SetActive(true);
			        }
			        else
			        {
			            _CountdownText.gameObject.SetActive(true);
			            _CountdownText.text = timeToUnlock.ToReadable(true, true);
			            _progressParent.SetActive(false);
			        }

			        _openTextGameobject.SetActive(false);
			        _button.interactable = false;
                }

			    // Extra visuals follow the button state computed above.
			    _activateOnActive.SetActive(_button.interactable);
                yield return new WaitForSeconds(1);
			}
		}
		#endregion
        #region Init

        void Init()
        {
            _init = true;

            UpdateCountAndBar();
        }

        #endregion
        #region Layout

        void UpdateCountAndBar()
        {        
            var powerupsNeededCollection = GSPowerupSystemConfig.Instance.GetRow(GSPowerupSystemConfig.rowIds.PowerupBoxRequires)._PerLevel;
            // The index is clamped to the last entry. For example, with entries [3, 5, 8] and 5
            // boxes opened, min(5, 2) = 2, so 8 powerups are needed.
            var powerupsNeededIndex = Mathf.Min(CloudVariables.PowerupBoxesOpened, powerupsNeededCollection.Count - 1);

            _powerupsNeeded = powerupsNeededCollection[powerupsNeededIndex];

            // The used count is capped at the target, e.g. 10 used against 8 shows 8/8 and fills
            // the bar completely.
            _diamondCountText.text = string.Format("{0}/{1}", Mathf.Min(CloudVariables.PowerupsUsed, _powerupsNeeded), _powerupsNeeded);
            _fill.fillAmount = Mathf.Min(CloudVariables.PowerupsUsed, _powerupsNeeded)/(float) _powerupsNeeded;
        }

        #endregion
    }
