/*
 * Exercises the shop through the host's command line and through direct IAPManager.PurchaseProduct
 * calls, starting from GameTest's fresh state. Each test opens the menu with a coin balance and
 * then checks coins, lives, price labels and CloudVariables.PackageBought. A real-money purchase
 * changes the inventory only when StoreStandIn.NextPurchasePaid was set just before it, and
 * otherwise grants nothing. Package grants are applied one at a time, so a package bought in the
 * meantime arrives after a "wait 1". The last test builds a ShopPackages asset from JSON to check
 * offer dates directly.
 */
using System;
using System.Reflection;
using CloudOnce;
using SIS;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ShopTests : GameTest
    {
        /// <summary>
        /// Prefix of the shop list under the Shop tab; rows are addressed as group and product
        /// name, e.g. Items + "Coins/coinpack_small".
        /// </summary>
        const string Items = "Canvas/Tabs/Shop/Items/";

        /// <summary>
        /// Both static events are cleared by reflection before Economy.Menu, so purchase results
        /// reach only the handlers that the new menu registers; the wait lets the tab finish
        /// opening.
        /// </summary>
        static void Shop(int coins)
        {
            // The listeners of earlier tests' scenes were never disabled (Runtime.Reset sends no OnDisable).
            foreach (var e in new[] { "purchaseSucceededEvent", "purchaseFailedEvent" })
                typeof(IAPManager).GetField(e, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Economy.Menu(coins);
            Type("click ShopTab");
            Type("wait 1");
        }

        /// <summary>
        /// Tests compare this with Color.red: at 26000 coins only ultraRewardBox is red, and
        /// bigRewardBox turns red once the box and the life pack have been bought.
        /// </summary>
        static Color PriceColor(string row) { return Economy.Find(Items + row + "/Price").GetComponent<Text>().color; }

        [Fact]
        public void J8_ShopListsPrices_BoxAndLifePackForCoins_RealMoneyIsAnsweredUnpaid()
        {
            Shop(26000);
            Assert.Equal("$0.99", Economy.Text(Items + "Coins/coinpack_small/Price"));
            Assert.Equal("5000", Economy.Text(Items + "Boxes/bigRewardBox/Price"));
            Assert.Equal(Color.red, PriceColor("Boxes/ultraRewardBox"));
            Assert.NotEqual(Color.red, PriceColor("Boxes/bigRewardBox"));

            Type("click bigRewardBox/Buy");
            Type("click Canvas/Popups/RewardBox/Panel/Buy");
            // Starting from 26000, the 5000 box would leave 21000, but the box's reward adds coins
            // back, so the balance is checked as a range.
            Assert.InRange(PlayerInventory.Coins, 21300, 21400);
            Assert.Equal(1, PlayerInventory.Lifes);
            Type("click smallLifePack/Buy");
            Type("click Canvas/Popups/BuyItem/Panel/Buy");
            // The life pack adds 25, taking Lifes from 1 to 26.
            Assert.Equal(26, PlayerInventory.Lifes);
            // The top bar shows the balance with invariant thousands separators, e.g. 21,350.
            Assert.Equal(PlayerInventory.Coins.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture), Economy.Text("Canvas/Top/Coins"));
            Assert.Equal(Color.red, PriceColor("Boxes/bigRewardBox"));

            // None of the four clicks below may change this balance: the box price is red now, and
            // the two real-money items go unpaid without NextPurchasePaid, so no package is
            // recorded either.
            int coins = PlayerInventory.Coins;
            Type("click bigRewardBox/Buy");
            Type("click Canvas/Popups/RewardBox/Panel/Buy");
            Type("click coinpack_small/Buy");
            Type("click starterPackage/Buy");
            Assert.Equal(coins, PlayerInventory.Coins);
            Assert.Equal("", CloudVariables.PackageBought);
        }

        [Fact]
        public void OfflineStorePricesReadBuy()
        {
            // The variable is process-wide, so the finally clears it before the next test runs;
            // offline, real-money prices read "Buy" while coin prices still show.
            Environment.SetEnvironmentVariable("HOST_OFFLINE", "1");
            try
            {
                Shop(0);
                Assert.Equal("Buy", Economy.Text(Items + "Coins/coinpack_small/Price"));
                Assert.Equal("5000", Economy.Text(Items + "Boxes/bigRewardBox/Price"));
            }
            finally { Environment.SetEnvironmentVariable("HOST_OFFLINE", null); }
        }

        [Fact]
        public void AWonTenthLevelOffersTheStarterPackage_BuyIsAnsweredUnpaid_CloseHidesIt()
        {
            Economy.Menu(1000);
            // Level 9 is the tenth counting from zero; Show(true, ...) reports it won, and going
            // back to the menu brings up the starter pack popup after the wait.
            Type("scene game 9");
            Type("wait 1");
            ResultsMenu.Instance.Show(true, 0, 0, false);
            Type("click Menu");
            Type("wait 4");
            const string Item = "Canvas/Popups/StarterPack/Popup/Item/StarterPackageItem(Clone)/";
            Assert.Equal("$1.99", Economy.Text(Item + "Price"));
            Type("click " + Item + "Buy");
            // Clicking Buy without NextPurchasePaid leaves the 1000 coins and PackageBought
            // untouched.
            Assert.Equal(1000, PlayerInventory.Coins);
            Assert.Equal("", CloudVariables.PackageBought);
            Type("click Canvas/Popups/StarterPack/Popup/Close");
            Assert.False(Economy.Shown("Canvas/Popups/StarterPack/Popup"));
        }

        [Fact]
        public void CoinPackAmountsReachTheCoinsOnlyOnAPaidPurchase()
        {
            Shop(0);
            IAPManager.PurchaseProduct("coinpack_medium");
            Assert.Equal(0, PlayerInventory.Coins);
            // The flag is set again before every paid call in these tests; the unpaid call just
            // above left the balance at 0, while this one adds 45000.
            StoreStandIn.NextPurchasePaid = true;
            IAPManager.PurchaseProduct("coinpack_medium");
            Assert.Equal(45000, PlayerInventory.Coins);
        }

        [Fact]
        public void PackageIsAppliedOnce_AnotherBoughtMeanwhileWaitsForTheFirst()
        {
            Shop(0);
            StoreStandIn.NextPurchasePaid = true;
            IAPManager.PurchaseProduct("winterpackage");
            StoreStandIn.NextPurchasePaid = true;
            IAPManager.PurchaseProduct("starterPackage");
            // Both packages are paid, but only winterpackage is applied at once, adding roughly
            // 1000 coins; starterPackage is still pending.
            Assert.Equal("winterpackage", CloudVariables.PackageBought);
            int coins = PlayerInventory.Coins;
            Assert.InRange(coins, 800, 1200);
            // After the wait the pending starterPackage is appended with ';' and adds 300 to 400
            // coins.
            Type("wait 1");
            Assert.Equal("winterpackage;starterPackage", CloudVariables.PackageBought);
            Assert.InRange(PlayerInventory.Coins - coins, 300, 400);

            coins = PlayerInventory.Coins;
            StoreStandIn.NextPurchasePaid = true;
            // A third, paid starterPackage leaves the balance unchanged after the wait, since a
            // package is applied once.
            IAPManager.PurchaseProduct("starterPackage");
            Type("wait 1");
            Assert.Equal(coins, PlayerInventory.Coins);
        }

        [Fact]
        public void OfferIsShownOnlyInsideItsDatesAndUntilBought()
        {
            Shop(0);
            var packages = ScriptableObject.CreateInstance<ShopPackages>();
            Func<DateTime, bool> offer = start =>
            {
                // FromJsonOverwrite reuses the same instance, so each call replaces
                // winterpackage's start (DateTime.ToBinary) and keeps a length of 86400.
                JsonUtility.FromJsonOverwrite("{\"_packConfig\":{\"_keys\":[\"winterpackage\"],\"_values\":[{\"BoxName\":\"Giant\",\"OfferStartInternal\":" + start.ToBinary() + ",\"OfferLengthInternal\":86400}]}}", packages);
                return packages.OfferCanBeShown(ShopPackages.Packages.winterpackage);
            };
            // An offer that began an hour ago is shown; one that starts in an hour, or began two
            // days ago, is not.
            Assert.True(offer(DateTime.Now.AddHours(-1)));
            Assert.False(offer(DateTime.Now.AddHours(1)));
            Assert.False(offer(DateTime.Now.AddDays(-2)));
            // Once bought, even the start that passed above is rejected.
            ShopPackages.SetPackBought(ShopPackages.Packages.winterpackage);
            Assert.False(offer(DateTime.Now.AddHours(-1)));
        }
    }
}
