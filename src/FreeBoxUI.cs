/*
 * Drives the free reward box button. A coroutine started on enable refreshes the button once per
 * second from the cloud-saved FreeBoxAvailable time. While the timer runs it shows a countdown and
 * an ad offer, and once the timer expires it shows an open prompt. A click opens a "Free" box if
 * the time has passed; while waiting it plays a rewarded ad, and the ad's callback GetAdBox opens
 * one of two ad boxes. Both routes go through ProcessFreeRewardBox, which restarts the timer from
 * the timing config, saves to the cloud and schedules a local notification for the new unlock
 * time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CloudOnce;
using Facebook.Unity;
using Google2u;
using UnityEngine;
using UnityEngine.UI;
using _WildCity.Rewards;
using MiveRix;


public class FreeBoxUI : MiveRix.Singleton<FreeBoxUI>
{
    #region Inspector Fields
    [SerializeField]
    private RectTransform _freeBoxText;

    [SerializeField]
    private Text _timeRemainingText;

    [SerializeField]
    private Text _openText;

    [SerializeField]
    private THButton _button;

    [SerializeField]
    private GameObject _highlight;

    [SerializeField]
    private GameObject _activateOnActive;

    [SerializeField]
    private RectTransform _tooltipPosition;

    [SerializeField]
    private Pulsating _pulsating;

    [SerializeField]
    private RectTransform _adPanel;

    #endregion

    /// <summary>
    /// True only when the saved unlock time is strictly past and the free-box tutorial is done. The
    /// notification manager reads this on pause. OnButtonClick uses &gt;= instead, so the exact
    /// unlock instant counts as unavailable here but openable there.
    /// </summary>
    public bool FreeBoxAvailable
    {
        get { return DateTime.Now > CloudVariables.FreeBoxAvailable && TutorialManager.Instance.IsDone(TutorialManager.TutorialType.FreeBoxesUnlock); }
    }

    #region Life Cycle
    protected override void Awake()
    {
        base.Awake();

        // Listeners are added in Awake, which Unity runs once per instance, so re-enabling the
        // object does not stack handlers.
        _button.onClick.AddListener(OnButtonClick);
        _button.OnDisabledClick.AddListener(OnDisabledClick);
    }

    private void OnEnable()
    {
        // Starts the refresh loop on each enable. Unity stops an object's coroutines when it is
        // disabled, so one loop runs per enable.
        if (isActiveAndEnabled)
        {
            StartCoroutine(DoUpdate());
        }
    }

    #endregion

    /// <summary>
    /// Opens a "Free" box and saves without touching the unlock timer, unlike ProcessFreeRewardBox.
    /// </summary>
    public void CreateBox()
    {
        RewardBoxesInventory.Instance.OpenBox(RewardBoxFactory.CreateGenericRewardBox("Free"), true);
        CloudManager.Instance.Save();
    }


	#region Button Callbacks

    void OnDisabledClick()
    {
        // Reached when the disabled button is tapped, which happens while the timer runs and no ad
        // is ready.
        TooltipManager.Instance.Show("Tooltip.FreeBox", _tooltipPosition.position, new Vector2(.5f, 1f));
    }

    void OnButtonClick()
    {
        // If the timer is over, the free box opens. Otherwise an ad is offered only when one is
        // ready; with neither, the click does nothing.
        if (DateTime.Now >= CloudVariables.FreeBoxAvailable)
        {
            ProcessFreeRewardBox("Free");
        }
        else if (FreeLifeButton.IsAdReady()) //ad reward
        {
            // GetAdBox is registered as the reward callback before the ad is shown, so the box
            // arrives through the ad manager's callback rather than from this click.
            AdManager.Instance.SetAdData(GetAdBox, adName : "FreeAdBox");
            AdManager.Instance.ShowAd();
        }
    }

    public void GetAdBox()
    {
        // Random.Range with int arguments excludes the upper bound, so the index is 0 or 1 and
        // each ad box has an equal chance.
        string[] boxArray = { "FreeAd1", "FreeAd2" };
        ProcessFreeRewardBox(boxArray[UnityEngine.Random.Range(0, boxArray.Length)]);
    }

    private void ProcessFreeRewardBox(string BoxID)
    {
        // The highlight is hidden here and the refresh loop never turns it back on.
        _highlight.SetActive(false);

        RewardBoxesInventory.Instance.OpenBox(RewardBoxFactory.CreateGenericRewardBox(BoxID), true, rewardUnlockedCallback: () =>
        {            
            TutorialManager.Instance.CheckNotificationPopupFreeBox();
        });

        // The next free box is due at now plus the configured minutes, e.g. 240 minutes at 10:00
        // gives 14:00. This also runs after an ad box, so watching an ad restarts the wait.
        CloudVariables.FreeBoxAvailable = DateTime.Now.AddMinutes(GSTimingConfig.Instance.GetRow(GSTimingConfig.rowIds.FreeBoxTime)._TimeInMinutes);
        CloudManager.Instance.Save();

        // Notification id 9 is scheduled for the same moment the box unlocks.
        LocalNotificationsManager.Instance.FreeChest(CloudVariables.FreeBoxAvailable);
    }
	#endregion
  

	#region Coroutines
	private IEnumerator DoUpdate()
	{
        // Interactable for the first frame, before the loop sets the real state.
        _button.interactable = true;
		yield return null;

		while (true)
		{
            // Waiting state: the button works only if an ad is ready, and under that same
            // condition the ad panel replaces the free-box label.
            if (DateTime.Now <= CloudVariables.FreeBoxAvailable)
            {
                _timeRemainingText.gameObject.SetActive(true);
                _openText.gameObject.SetActive(false);
                _button.interactable = FreeLifeButton.IsAdReady();

                // Remaining time is unlock minus now, e.g. 14:00 minus 13:58:30 gives 1 min 30 s,
                // which ToReadable then formats.
                _timeRemainingText.text = CloudVariables.FreeBoxAvailable.Subtract(DateTime.Now).ToReadable(true, true);
                _activateOnActive.SetActive(false);
                _pulsating.enabled = false;
                _freeBoxText.gameObject.SetActive(!FreeLifeButton.IsAdReady());
                _adPanel.gameObject.SetActive(FreeLifeButton.IsAdReady());
            }
		    else
		    {
                _timeRemainingText.gameObject.SetActive(false);
                _openText.gameObject.SetActive(true);
                _pulsating.enabled = true;
                _button.interactable = true;

                _activateOnActive.SetActive(true);
                _freeBoxText.gameObject.SetActive(true);
                _adPanel.gameObject.SetActive(false);
            }

			// The countdown text refreshes once per second.
			yield return new WaitForSeconds(1);
		}
	}
	#endregion
}
