/*
 * Shows a modal panel describing one reward box: its title, possible coins, lives and items, an
 * optional rarity guarantee and its time to open, plus unlock and buy buttons. Show caches the
 * box, slot index and product id, and the button handlers read those cached values, so Show must
 * run before either button is used. Update keeps the countdown current while an unlocking box is
 * shown and hides the panel once the time runs out. Show and Hide switch the background's raycast
 * blocking together with the panel.
 */
using Google2u;
using UnityEngine;
using MiveRix;
using SIS;
using System;
using SmartLocalization;
using UnityEngine.UI;

using _WildCity.Rewards;

public class RewardBoxPopup : Singleton<RewardBoxPopup>
{
	[SerializeField] Button _unlockButton;
	[SerializeField] Button _buyButton;

	[SerializeField] GameObject _panel;
	[SerializeField] Graphic _bgImage;

	[SerializeField] GameObject _contentParent;

	[SerializeField] Text _coins;
	[SerializeField] Text _lifes;
	[SerializeField] Text _items;
	[SerializeField] GameObject _guarantee;

	[SerializeField] Text _timeToOpen;
	[SerializeField] Text _timeDesc;
	[SerializeField] GameObject _timeIcon;

	[SerializeField] Text _title;
	[SerializeField] Text _contains;

	int _index;
	Animator _animator;

	RewardBox _box;

	string _productId;

	protected override void Awake()
	{
		base.Awake();

		_unlockButton.onClick.AddListener(Unlock);
		_buyButton.onClick.AddListener(Buy);

		_animator = _panel.GetComponent<Animator>();
	}

	void Unlock()
	{
		RewardBoxesInventory.Instance.SelectBox(_index);
	}

	void Buy()
	{
		IAPManager.PurchaseProduct(_productId);
		Hide();
	}

	bool _showTime = false;

	public void Show(RewardBox box, int index = -1, string productID = null, bool showTime = true, bool showUnlock = false)
	{
		_productId = productID;

		_index = index;
		_box = box;
		_showTime = showTime;

		_contentParent.gameObject.SetActive(box.BoxType != GSBoxConfig.rowIds.Tutorial);

		_unlockButton.gameObject.SetActive(showUnlock);
		// The buy button appears only when a product id was passed, because Buy forwards that id
		// to the purchase call.
		_buyButton.gameObject.SetActive(_productId != null);

		_title.text = LanguageManager.Instance.GetTextValue(box.NameKey).ToUpper();

		RewardBox.PossibleContent content = box.GetPossibleContent();

			_coins.text = content.Coins;
		_lifes.text = content.Lifes;
		_items.text = content.Items;

		// A "Normal" rarity hides the guarantee badge; any other rarity shows the text for the key
		// "Menu.Label." plus the rarity, in that rarity's colour.
		if (content.Rarity == "Normal")
		{
			_guarantee.SetActive(false);
		}
		else
		{
			_guarantee.SetActive(true);
			_contains.text = LanguageManager.Instance.GetTextValue("Menu.Label." + content.Rarity);
			_contains.color = PlayerInventory.GetRarityColor(content.Rarity);
		}

		if (showTime)
		{
			_timeToOpen.gameObject.SetActive(true);
			_timeDesc.gameObject.SetActive(true);
			_timeIcon.SetActive(true);

			// A box already unlocking shows its remaining seconds; any other box shows its full
			// open time, formatted with different flags.
			if (_box.IsUnlocking)
				_timeToOpen.text = UnityUtils.ToReadable(TimeSpan.FromSeconds(_box.TimeRemaining), true, true);
			else
				_timeToOpen.text = UnityUtils.ToReadable(TimeSpan.FromSeconds(box.TotalOpenTime), false, false);
		}
		else
		{
			_timeToOpen.gameObject.SetActive(false);
			_timeDesc.gameObject.SetActive(false);
			_timeIcon.SetActive(false);
		}

		_panel.SetActive(true);
		_animator.SetTrigger("show");
		// The background catches clicks only while the panel is up; Hide turns this off again.
		_bgImage.raycastTarget = true;
	}

	float nextTime = 0;
	int interval = 1;

	void Update()
	{
		// Adding a fixed interval to nextTime, instead of resetting it from Time.time, means that
		// after a long stall the check runs on each frame until it has caught up.
		if (Time.time >= nextTime)
		{
			if (_panel.activeSelf && _showTime && _box.IsUnlocking)
			{
				if (_box.TimeRemaining <= 0f)
				{				
					// The label below is still refreshed after hiding.
					Hide();
				}

				_timeToOpen.text = UnityUtils.ToReadable(TimeSpan.FromSeconds(_box.TimeRemaining), true, true);
			}

			nextTime += interval;
		}
	}

	public void Hide()
	{
		_panel.SetActive(false);
		_bgImage.raycastTarget = false;
	}

	public bool IsShown()
	{
		// The null check lets callers ask before the panel is assigned or after it is destroyed.
		return _panel != null && _panel.activeInHierarchy;
	}
}
