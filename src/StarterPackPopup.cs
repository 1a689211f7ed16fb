/*
 * Shows one shop package in a popup: Show creates its IAP item under the item parent and opens the
 * popup, and Hide closes it and destroys the item.
 */
using MiveRix;
using SIS;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers one shop package: its shop item is created inside the popup and removed on close.
/// </summary>
public class StarterPackPopup : Singleton<StarterPackPopup>
{
    [SerializeField] private GameObject _popup;
    [SerializeField] private Transform _itemParent;
    [SerializeField] private Button _closeButton;

    private IAPItem _item;

    protected override void Awake()
    {
        base.Awake();
        _closeButton.onClick.AddListener(Hide);
    }

    public void Show(ShopPackages.Packages package)
    {
        // A repeated Show first drops the earlier item, so only one sits under the parent.
        if (_item != null)
            Destroy(_item.gameObject);

        _item = ScriptableSingleton<ShopPackages>.Instance.InstantiateIAPPrefab(package);
        _item.transform.SetParent(_itemParent, false);
        _popup.SetActive(true);
    }

    public void Hide()
    {
        _popup.SetActive(false);
        if (_item != null)
        {
            Destroy(_item.gameObject);
            // Cleared so a later Hide or Show skips the destroy.
            _item = null;
        }
    }
}
