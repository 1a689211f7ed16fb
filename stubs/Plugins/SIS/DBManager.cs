// Stand-in for Simple IAP System's DBManager (SIS): named funds ("coins", "lifes") and bought products, kept in PlayerPrefs.
using UnityEngine;

namespace SIS
{
    public static class DBManager
    {
        const string FundsKey = "SIS.funds.";
        const string PurchasedKey = "SIS.purchased.";

        public static int GetFunds(string currency)
        {
            return PlayerPrefs.GetInt(FundsKey + currency, 0);
        }

        public static void SetFunds(string currency, int amount)
        {
            PlayerPrefs.SetInt(FundsKey + currency, amount);
        }

        public static void IncreaseFunds(string currency, int amount)
        {
            SetFunds(currency, GetFunds(currency) + amount);
        }

        public static bool isPurchased(string productId)
        {
            return PlayerPrefs.GetInt(PurchasedKey + productId, 0) == 1;
        }

        public static void SetPurchased(string productId)
        {
            PlayerPrefs.SetInt(PurchasedKey + productId, 1);
        }
    }
}
