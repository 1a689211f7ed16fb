/*
 * Drives a diamond reward box button. The button starts non-interactable. A click opens a generic
 * Diamond reward box through RewardBoxesInventory, disables the button again and saves to the
 * cloud. Setup waits for the player inventory to load, then Init starts a one-second loop on the
 * TutorialManager singleton rather than on this component.
 */
using Google2u;
using UnityEngine;
using UnityEngine.UI;
using MiveRix;
using _WildCity.Rewards;

public class DiamondBoxUI : MonoBehaviour
{
	[SerializeField] Text _diamondCountText;
	[SerializeField] Button _button;
	[SerializeField] Text _CountdownText;
	[SerializeField] GameObject _diamondCountParent;
	[SerializeField] GameObject _openTextGameobject;
	bool _init;
	Coroutine _update;

	void Start ()
	{
		_button.interactable = false;
		_button.onClick.AddListener (OnClick);
		// If the inventory is already loaded, Init runs at once; otherwise it waits for the Loaded
		// event, which OnDestroy unsubscribes from.
		if (PlayerInventory.HasLoaded)
		{
			Init ();
		} else
		{
			PlayerInventory.Loaded += Init;	
		}
	}

	void OnDestroy ()
	{
		PlayerInventory.Loaded -= Init;
		// The singleton check covers teardown where TutorialManager no longer exists.
		if (_update != null && Singleton <TutorialManager>.Instance != null)
			Singleton <TutorialManager>.Instance.StopCoroutine (_update);
	}

	void OnClick()
	{
		RewardBoxesInventory.Instance.OpenBox (RewardBoxFactory.CreateGenericRewardBox (GSBoxConfig.rowIds.Diamond.ToString (), _showRewardAnimationDelay:true));
		// Disabling right after opening stops repeated taps from opening more boxes.
		_button.interactable = false;	
		CloudManager.Instance.Save ();
	}

	System.Collections.IEnumerator DoUpdate()
	{
		while (true)
		{
			yield return new WaitForSeconds(1f);
		}
	}

	void Init()
	{
		_init = true;	
		// The loop runs on the TutorialManager singleton, so it keeps going when this object is
		// disabled; OnDestroy stops it.
		_update = Singleton <TutorialManager>.Instance.StartCoroutine (DoUpdate());
	}
}
