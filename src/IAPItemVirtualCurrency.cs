/*
 * Shop item priced in virtual coins. Purchase maps the product id to either a localized
 * description or a box type. It then shows a buy popup or, for boxes, a reward box popup. The
 * first price text is recoloured whenever coins change, on enable and after Init, so it signals
 * when the player cannot afford the item.
 */
using UnityEngine;
using Google2u;
using _WildCity.Rewards;
using SmartLocalization;
using SIS;
using UnityEngine.UI;

public class IAPItemVirtualCurrency : IAPItem
{
	[SerializeField] Color _notEnoughCoinsColor = Color.red;
	[SerializeField] bool _isBox;
	string _text;
	GSBoxConfig.rowIds _boxType;
	Color _originalColor;
	
	void Awake()
	{
		// Captured before any recolouring so it can be restored once coins suffice.
		_originalColor = price[0].color;
		PlayerInventory.CoinsAmountChanged += UpdatePriceColor;
	}

	public override void Purchase ()
	{
		// For ids missing from the switch in SetText, _text and _boxType keep their previous or
		// default values.
		SetText ();
		if (!_isBox)
		{
			MiveRix.Singleton<BuyItemPopup>.Instance.Show (LanguageManager.Instance.GetTextValue ("Menu.Button.Buy"),
			                                               _text,productId);
		}else
		{
			RewardBox rewardBox = RewardBoxFactory.CreateGenericRewardBox (_boxType.ToString ());
			MiveRix.Singleton<RewardBoxPopup>.Instance.Show (rewardBox,productID: productId);
		}
		if (buyTrigger != null)
		{
			ConfirmPurchase(false);
		}
	}

	public override void Init (IAPObject obj)
	{
		base.Init (obj);
		UpdatePriceColor ();
	}

	void OnEnable()
	{
		UpdatePriceColor ();
	}

	void UpdatePriceColor()
	{
		// The static event outlives this component; a destroyed Unity object compares equal to
		// null, so the handler removes itself on its first call after destruction.
		if (this == null)
		{
			PlayerInventory.CoinsAmountChanged -= UpdatePriceColor;
			return;
		}
		if (PlayerInventory.HasLoaded)
		{
			// Coins equal to virtualPrice count as enough, e.g. 100 coins for a price of 100 keeps
			// the original colour.
			if (PlayerInventory.Coins >= virtualPrice)
			{
				price[0].color = _originalColor;
			} else
			{
				price[0].color = _notEnoughCoinsColor;
			}
		} else
		{
			// Before load, recolouring is retried when the inventory reports Loaded.
			PlayerInventory.Loaded += UpdatePriceColor;
		}
	}

	void SetText()
	{
		// Box ids only set _boxType; life pack ids format their localized "SIS.<id>.description"
		// text with the _Amount of the matching shop config row as argument {0}.
		switch (productId)
		{
		case "bigRewardBox":
			_boxType = GSBoxConfig.rowIds.Big;
			break;
		case "giantRewardBox":
			_boxType = GSBoxConfig.rowIds.Giant;
			break;
		case "ultraRewardBox":
			_boxType = GSBoxConfig.rowIds.Ultra;
			break;
		case "smallLifePack":
			_text = string.Format (LanguageManager.Instance.GetTextValue ("SIS." + productId + ".description"),GSShopConfig.Instance.GetRow (productId)._Amount.ToString ());
			break;
		case "mediumLifePack":
			_text = string.Format (LanguageManager.Instance.GetTextValue ("SIS." + productId + ".description"),GSShopConfig.Instance.GetRow (productId)._Amount.ToString ());
			break;
		case "hugeLifePack":
			_text = string.Format (LanguageManager.Instance.GetTextValue ("SIS." + productId + ".description"),GSShopConfig.Instance.GetRow (productId)._Amount.ToString ());
			break;
		}
	}
}
