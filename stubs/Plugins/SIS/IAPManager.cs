// Stand-in for Simple IAP System's IAPManager (SIS): coin-priced products are paid from DBManager funds; real-money products go to the Unity IAP store stand-in, which answers unpaid.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

namespace SIS
{
    public class IAPManager : MonoBehaviour, IStoreListener
    {
        [Serializable]
        class ProductList
        {
            public string currency;
            public List<IAPObject> products;
        }

        public static event Action<string> purchaseSucceededEvent;
        public static event Action<string> purchaseFailedEvent;
        public static event Action<string> inventoryRequestFailedEvent;

        public static bool isDebug;
        public static IStoreController controller;

        static IAPManager _instance;
        static ProductList _productList;

        /// <summary>
        /// Created on first use. Loads the product list and hands the real-money products to the store.
        /// </summary>
        public static IAPManager GetInstance()
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("IAPManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<IAPManager>();
                _productList = JsonUtility.FromJson<ProductList>(Resources.Load<TextAsset>("IAPProducts").text);
                StoreStandIn.Initialize(_instance, _productList.products
                    .Where(p => p.virtualPrice.Length == 0)
                    .Select(p => new Product(new ProductDefinition(p.id, p.type), new ProductMetadata(p.realPrice, _productList.currency, ParsePrice(p.realPrice)))));
            }
            return _instance;
        }

        public static IAPObject GetIAPObject(string id)
        {
            GetInstance();
            return _productList.products.Find(p => p.id == id);
        }

        public static void PurchaseProduct(string id)
        {
            IAPObject obj = GetIAPObject(id);
            if (obj.virtualPrice.Length == 0)
            {
                controller.InitiatePurchase(id);
                return;
            }

            foreach (IAPCurrency price in obj.virtualPrice)
            {
                if (DBManager.GetFunds(price.name) < price.amount)
                {
                    Debug.Log("IAPManager: not enough " + price.name + " for " + id);
                    if (purchaseFailedEvent != null)
                    {
                        purchaseFailedEvent("Not enough " + price.name);
                    }
                    return;
                }
            }
            foreach (IAPCurrency price in obj.virtualPrice)
            {
                DBManager.IncreaseFunds(price.name, -price.amount);
            }
            Purchased(obj);
        }

        public void OnInitialized(IStoreController storeController, IExtensionProvider extensions)
        {
            controller = storeController;
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            Purchased(GetIAPObject(e.purchasedProduct.definition.id));
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            Debug.Log("IAPManager: purchase of " + product.definition.id + " failed: " + reason);
            if (purchaseFailedEvent != null)
            {
                purchaseFailedEvent(reason.ToString());
            }
        }

        static void Purchased(IAPObject obj)
        {
            if (obj.type == ProductType.NonConsumable)
            {
                DBManager.SetPurchased(obj.id);
            }
            Debug.Log("IAPManager: purchased " + obj.id);
            if (purchaseSucceededEvent != null)
            {
                purchaseSucceededEvent(obj.id);
            }
        }

        /// <summary>
        /// "$4.99" gives 4.99.
        /// </summary>
        static decimal ParsePrice(string priceLabel)
        {
            return decimal.Parse(new string(priceLabel.Where(c => char.IsDigit(c) || c == '.').ToArray()), CultureInfo.InvariantCulture);
        }
    }
}
