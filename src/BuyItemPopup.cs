/*
 * Show stores the product id along with the title and text and opens the panel. Buy hands that
 * stored id to IAPManager.PurchaseProduct and then hides the panel; Close only hides it. Show must
 * therefore run before the buy button is pressed.
 */
using MiveRix;
using SIS;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks the player to confirm buying a shop item; confirming buys the product through SIS.
/// </summary>
public class BuyItemPopup : Singleton<BuyItemPopup>
{
    [SerializeField] GameObject _panel;
    [SerializeField] Text _title;
    [SerializeField] Text _text;
    [SerializeField] Button _buyButton;
    [SerializeField] Button _closeButton;

    string _productId;

    protected override void Awake()
    {
        base.Awake();

        _buyButton.onClick.AddListener(Buy);
        _closeButton.onClick.AddListener(Hide);
    }

    public void Show(string title, string text, string productId)
    {
        _productId = productId;
        _title.text = title;
        _text.text = text;
        _panel.SetActive(true);
    }

    void Buy()
    {
        IAPManager.PurchaseProduct(_productId);
        Hide();
    }

    public void Hide()
    {
        _panel.SetActive(false);
    }
}
