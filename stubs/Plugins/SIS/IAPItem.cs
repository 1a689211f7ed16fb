// Stand-in for Simple IAP System's IAPItem (SIS): a shop row that shows a product's price and buys it.
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace SIS
{
    public class IAPItem : MonoBehaviour
    {
        public string productId;
        /// <summary>
        /// One label per virtual currency of the product, or the real price in the first one.
        /// </summary>
        public Text[] price;
        /// <summary>
        /// The buy confirmation, shown while the row is selected.
        /// </summary>
        public GameObject buyTrigger;
        [HideInInspector]
        public int virtualPrice;

        /// <summary>
        /// A row made outside a shop (a package offer) fills itself in; a shop fills its own rows.
        /// </summary>
        void Start()
        {
            if (GetComponentInParent<ShopManager>() == null)
            {
                Init(IAPManager.GetIAPObject(productId));
            }
        }

        public virtual void Init(IAPObject obj)
        {
            productId = obj.id;
            if (obj.virtualPrice.Length > 0)
            {
                virtualPrice = obj.virtualPrice[0].amount;
                for (int i = 0; i < obj.virtualPrice.Length; i++)
                {
                    price[i].text = obj.virtualPrice[i].amount.ToString();
                }
                return;
            }
            Product product = IAPManager.controller != null ? IAPManager.controller.products.WithID(productId) : null;
            price[0].text = product != null ? product.metadata.localizedPriceString : obj.realPrice;
        }

        public virtual void Purchase()
        {
            IAPManager.PurchaseProduct(productId);
            if (buyTrigger != null)
            {
                ConfirmPurchase(false);
            }
        }

        public void ConfirmPurchase(bool selected)
        {
            buyTrigger.SetActive(selected);
            ShopManager.OnItemSelected(productId, selected);
        }

        /// <summary>
        /// A bought non-consumable can not be bought again.
        /// </summary>
        public void Purchased(bool state)
        {
            foreach (Button button in GetComponentsInChildren<Button>(true))
            {
                button.interactable = !state;
            }
        }
    }
}
