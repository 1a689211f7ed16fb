// Stand-in for Simple IAP System's ShopManager (SIS): knows the shop rows below it by product id and fills them in.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace SIS
{
    public class ShopManager : MonoBehaviour
    {
        public static event Action<string> itemSelectedEvent;
        public static event Action<string> itemDeselectedEvent;

        static ShopManager _instance;

        readonly Dictionary<string, IAPItem> _items = new Dictionary<string, IAPItem>();

        void Awake()
        {
            _instance = this;
            foreach (IAPItem item in GetComponentsInChildren<IAPItem>(true))
            {
                _items[item.productId] = item;
            }
        }

        /// <summary>
        /// Rows are filled in Start, after their own Awake.
        /// </summary>
        void Start()
        {
            foreach (IAPItem item in _items.Values)
            {
                IAPObject obj = IAPManager.GetIAPObject(item.productId);
                item.Init(obj);
                if (obj.type == ProductType.NonConsumable && DBManager.isPurchased(obj.id))
                {
                    item.Purchased(true);
                }
            }
        }

        void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
        }

        public static ShopManager GetInstance()
        {
            return _instance;
        }

        public static IAPItem GetIAPItem(string id)
        {
            IAPItem item;
            _instance._items.TryGetValue(id, out item);
            return item;
        }

        internal static void OnItemSelected(string id, bool selected)
        {
            Action<string> handler = selected ? itemSelectedEvent : itemDeselectedEvent;
            if (handler != null)
            {
                handler(id);
            }
        }
    }
}
