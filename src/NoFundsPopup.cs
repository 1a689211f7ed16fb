/*
 * Runs a popup that offers one real-money coin pack when the player lacks coins. Awake builds a
 * single store item from a prefab and wires its buy button. Show picks the smallest coin pack that
 * covers the shortfall, fills in its title, amount and price, and stores a callback. The purchase
 * flow later reports the product to OnProductBought. When the id matches and a callback is
 * pending, the callback runs and the popup hides.
 */
using System;
using SIS;
using SmartLocalization;
using UnityEngine;
using MiveRix;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Google2u;

public class NoFundsPopup : Singleton<NoFundsPopup>
{
    [SerializeField]
    private GameObject _panel;
    [SerializeField]
    private Graphic _bg;
    [SerializeField]
    private GameObject _iapItemPrefab;
    [SerializeField] private GameObject _content;

    private int _amount;
    private string _coinPackId = string.Empty;
    private Animator _animator;
    /// <summary>
    /// Callback from the last Show; it is cleared before use, so it runs at most once per Show.
    /// </summary>
    private Action ProductPurchased;

    /// <summary>
    /// The single item reused by every Show; Show finds its title, amount and price texts by child
    /// path under "buyButton".
    /// </summary>
    private GameObject _iapItem;

    protected override void Awake()
    {
        base.Awake();

        _iapItem = Instantiate(_iapItemPrefab);
        _iapItem.SetActive(true);
        _iapItem.transform.SetParent(_content.transform);
        _iapItem.transform.localScale = Vector3.one;
        _iapItem.transform.localPosition = Vector3.zero;
        GameObject buyButton = _iapItem.transform.Find("buyButton").gameObject;
        Button button = buyButton.GetComponent<Button>();
        button.onClick.AddListener(OnBuyClick);

        _animator = _panel.GetComponent<Animator>();
    }

    private void OnBuyClick()
    {
        // With no pending callback the popup closes right after starting the purchase; otherwise
        // it stays open until OnProductBought.
        IAPManager.PurchaseProduct(_coinPackId);        
        if (ProductPurchased == null)
            Hide();
    }
    
    public bool IsShown()
    {
        return _panel != null && _panel.activeInHierarchy;
    }
    
    public void Hide()
    {
        _panel.SetActive(false);
        _bg.raycastTarget = false;
        // The pack id is cleared only after half a second, so until then OnProductBought can still
        // match the last pack.
        this.DelayExec( 0.5f, () =>
        {
            _coinPackId = string.Empty;
        });
    }

    public bool OnProductBought(string productId)
    {
        if (_coinPackId != productId)
            return false;
        
        
        if (ProductPurchased != null)
        {
            // The callback is copied and the field cleared before the deferred call, so a second
            // report of the same product returns false.
            var productPurchased = ProductPurchased;
            ProductPurchased = null;
            this.DelayExec( 0f, () =>
            {
                productPurchased();
            });
            
            Hide();
            return true;
        }
        return false;
    }

    public void Show(int cost, Action onProductPurchased)
    {
        // The callback is cleared first and set only at the end, after the item texts are filled.
        ProductPurchased = null;
        _panel.SetActive(true);
        _animator.SetTrigger("show");
        _bg.raycastTarget = true;
        ChooseGoldpack(cost);

        GameObject titleObj = _iapItem.transform.Find("buyButton/Title").gameObject;
        Text title = titleObj.GetComponent<Text>();
        title.text = LanguageManager.Instance.GetTextValue("SIS."+_coinPackId + ".title").Replace("\\n", Environment.NewLine);
        GameObject amountObj = _iapItem.transform.Find("buyButton/Amount").gameObject;
        Text amount = amountObj.GetComponent<Text>();
        amount.text = _amount.ToStringWithThousandSeperator();

        Product m_goldpack_product = null;
        if (IAPManager.controller != null && IAPManager.controller.products != null)
            m_goldpack_product = IAPManager.controller.products.WithID(_coinPackId);
        GameObject priceObj = _iapItem.transform.Find("buyButton/Price/Price").gameObject;
        Text price = priceObj.GetComponent<Text>();
        // The store's localized price is shown when the product is loaded, with non-breaking
        // spaces turned into plain ones; otherwise the configured realPrice is used.
        if (m_goldpack_product != null)
        {
            price.text = m_goldpack_product.metadata.localizedPriceString.Replace("\u00A0", " ");
        }
        else
        {
            IAPObject m_goldpack_iapObject = IAPManager.GetIAPObject(_coinPackId);
            price.text = m_goldpack_iapObject.realPrice;            
        }
        ProductPurchased = onProductPurchased;
    }

    /// <summary>
    /// Checks from largest to smallest, and each match overwrites the last, so the smallest
    /// covering pack wins. Example: 2000 coins and cost 50000 give a match for huge (102000) but
    /// not medium (47000), so huge. coinpack_extreme is not among the candidates.
    /// </summary>
    private void ChooseGoldpack(int cost)
    {
        CheckSpecificGoldPack(cost, GSShopConfig.rowIds.coinpack_supermega);
        CheckSpecificGoldPack(cost, GSShopConfig.rowIds.coinpack_mega);
        CheckSpecificGoldPack(cost, GSShopConfig.rowIds.coinpack_huge);
        CheckSpecificGoldPack(cost, GSShopConfig.rowIds.coinpack_medium);
        CheckSpecificGoldPack(cost, GSShopConfig.rowIds.coinpack_small);
    }

    private void CheckSpecificGoldPack(int cost, GSShopConfig.rowIds inRowId)
    {
        if (PlayerInventory.Coins + GSShopConfig.Instance.GetRow(inRowId)._Amount >= cost)
        {
            _coinPackId = inRowId.ToString();
            _amount = GSShopConfig.Instance.GetRow(inRowId)._Amount;
        }
       
    }
}
