/*
 * Drives the reward box flow through the menu and checks the results against the inventory
 * singletons. The tests cover a chest slot's popup and unlock, random box contents, one unlock at
 * a time, the open-all button, the free box timer and the powerup box counter. Each test builds
 * its menu state with `Economy.Menu`, acts through `Type` commands, and then reads slots through
 * `Slot`, which fetches the singleton on every call.
 */
using System;
using System.Linq;
using System.Reflection;
using CloudOnce;
using Google2u;
using UnityEngine;
using UnityEngine.UI;
using _WildCity.Data;
using _WildCity.Rewards;
using Xunit;

namespace Tests
{
    public class BoxTests : GameTest
    {
        /// <summary>
        /// Path prefix for the chest popup's elements; each lookup appends a child name.
        /// </summary>
        const string Popup = "Canvas/Popups/RewardBox/Panel/";
        const string Boxes = "Canvas/Tabs/Play/Boxes/";

        /// <summary>
        /// Goes through `RewardBoxesInventory.Instance` each time, so after the static instance is
        /// cleared the next call reads a new instance.
        /// </summary>
        static RewardBox Slot(int i) { return RewardBoxesInventory.Instance.RewardBoxes[i]; }

        static int Cards()
        {
            // Sums the amounts held of every animal type and every powerup type, so one number
            // shows all cards gained by opening a box.
            return PlayerInventory.AllAnimalTypes.Sum(a => PlayerInventory.GetAnimalInfo(a).Amount) + PlayerInventory.AllPowerupTypes.Sum(p => PlayerInventory.GetPowerupInfo(p).Amount);
        }

        [Fact]
        public void J7_SlotBoxShowsContentAndTime_UnlocksCountsDownAndOpensIntoTheInventory()
        {
            Economy.Menu(0, 5, "Small");
            Assert.Equal("3h", Economy.Text(Boxes + "Slot0/Time"));
            Assert.False(Economy.Find(Boxes + "Slot1").GetComponent<Button>().interactable);

            Type("click Slot0");
            Assert.Equal(new[] { "SMALL CHEST", "100 - 200", "0 - 1", "3", "3h 0m" }, new[] { "Title", "Content/Coins", "Content/Lifes", "Content/Items", "Time" }.Select(p => Economy.Text(Popup + p)));
            Type("click " + Popup + "Unlock");
            Assert.Equal(0, RewardBoxesInventory.Instance.SelectedBoxIndex);
            // Unlocking a long box turns notifications on; the chest's one is due when the unlock ends.
            Assert.InRange(UTNotifications.Manager.Instance.ScheduledNotifications.Single(n => n.Id == 1).Time, DateTime.Now.AddHours(2.99), DateTime.Now.AddHours(3));
            // After one second the popup's "3h 0m" must have ticked down to "2h 59m".
            Type("wait 1");
            Assert.StartsWith("2h 59m", Economy.Text(Popup + "Time"));

            // Keeps the box before it opens, so its contents can still be compared once slot 0 is
            // empty.
            var box = Slot(0);
            // Marks the box unlocked instead of waiting out three hours, so the next click on the
            // slot opens it.
            box.IsUnlocked = true;
            Type("click " + Popup + "Close");
            Type("click Slot0");
            Assert.Equal(box.Coins, PlayerInventory.Coins);
            Assert.Equal(box.Lifes, PlayerInventory.Lifes);
            // One more than the box's items, so the inventory held one card before the box was
            // opened.
            Assert.Equal(box.Items.Sum(i => i.Amount) + 1, Cards());
            Assert.True(Slot(0).IsEmptyBox);
            // "#,0" with invariant culture puts commas between thousands, as in 1500 giving
            // "1,500", which matches the top bar's text.
            Assert.Equal(box.Coins.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture), Economy.Text("Canvas/Top/Coins"));
        }

        [Fact]
        public void BoxContentStaysInItsRowBounds_FirstItemHasTheForcedRarity()
        {
            Economy.Menu(0);
            // Contents are drawn at random, so the bounds are checked over 20 boxes instead of
            // one.
            for (int i = 0; i < 20; i++)
            {
                var box = RewardBoxFactory.CreateGenericRewardBox("Giant");
                Assert.InRange(box.Coins, 800, 1200);
                Assert.Equal(5, box.Lifes);
                Assert.InRange(box.Items.Count, 1, 7);
                Assert.Equal(150, box.Items.Sum(h => h.Amount));
                // The distinct names match the item count, so no animal or powerup appears twice
                // in a box.
                Assert.Equal(box.Items.Count, box.Items.Select(h => h.IsAnimal ? h.Animal.ToString() : h.Powerup.ToString()).Distinct().Count());
                Assert.True(box.Items.Count(h => !PlayerInventory.IsUnlockedItem(h)) <= 2);
                // The first item must be a powerup whose config row has Epic rarity.
                Assert.False(box.Items[0].IsAnimal);
                Assert.Equal("Epic", GSPowerupConfig.Instance.GetRow(box.Items[0].Powerup.ToString())._Rarity);
            }
        }

        [Fact]
        public void OnlyOneBoxUnlocksAtATime()
        {
            Economy.Menu(0, 5, "Small", "Big");
            RewardBoxesInventory.Instance.SelectBox(1);
            // Slot 1 is already unlocking, so selecting slot 0 must leave it idle and keep index 1
            // selected.
            RewardBoxesInventory.Instance.SelectBox(0);
            Assert.False(Slot(0).IsUnlocking);
            Assert.Equal(1, RewardBoxesInventory.Instance.SelectedBoxIndex);
            Type("click Slot0");
            Assert.False(Economy.Shown(Popup + "Unlock"));
        }

        [Fact]
        public void OpenAllTakesItsCostAndUnlocksEveryFilledSlot_TooFewCoinsOpensTheOffer()
        {
            Economy.Menu(3500, 5, "Small", "Big");
            var button = UnityEngine.Object.FindObjectOfType<OpenAllBoxesButton>();
            // Sets the private cost to 4000, so the test fixes the price: 3500 coins is too few
            // and the NoFunds popup opens.
            typeof(OpenAllBoxesButton).GetField("_openAllCost", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(button, 4000);
            Type("click OpenAll/Button");
            Assert.True(Economy.Shown("Canvas/Popups/NoFunds/Panel"));
            Assert.False(Slot(0).IsUnlocked);

            PlayerInventory.AddCoins(1000, false);
            Type("click OpenAll/Button");
            // 3500 plus 1000 makes 4500, and a 4000 cost leaves 500.
            Assert.Equal(500, PlayerInventory.Coins);
            Assert.True(Slot(0).IsUnlocked && Slot(1).IsUnlocked);
            Assert.True(Slot(2).IsEmptyBox);
            // A restart reads the saved slots.
            typeof(RewardBoxesInventory).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Assert.True(Slot(0).IsUnlocked && Slot(1).IsUnlocked);
        }

        [Fact]
        public void FreeBoxOpensOnceThenCountsDown300Minutes()
        {
            Economy.Menu(0, 9);
            Type("click Free/Button");
            var coins = PlayerInventory.Coins;
            Assert.InRange(coins, 50, 100);
            // A moment has passed since the click, so the next free box is due between 299 and 300
            // minutes from now.
            Assert.InRange((CloudVariables.FreeBoxAvailable - DateTime.Now).TotalMinutes, 299, 300);
            Type("wait 1");
            Type("click Free/Button");
            Assert.Equal(coins, PlayerInventory.Coins);
            // 300 minutes less about one second is shown truncated as "4h 59m".
            Assert.Equal("4h 59m", Economy.Text(Boxes + "Free/Button/Time"));
        }

        [Fact]
        public void PowerupBoxNeedsTheTablesCount_ClampedToItsLastEntry()
        {
            CloudVariables.PowerupBoxesOpened = 100;
            CloudVariables.PowerupsUsed = 199;
            Economy.Menu(0);
            Type("wait 1");
            // With 100 boxes opened, the target is 200, and 199 uses keep the button disabled.
            Assert.Equal("199/200", Economy.Text(Boxes + "Diamond/Button/Progress/Count"));
            Assert.False(Economy.Find(Boxes + "Diamond/Button").GetComponent<Button>().interactable);

            CloudVariables.PowerupsUsed = 200;
            Type("wait 1");
            Type("click Diamond/Button");
            // Opening resets the use count to 0 and raises the opened count from 100 to 101.
            Assert.Equal(0, CloudVariables.PowerupsUsed);
            Assert.Equal(101, CloudVariables.PowerupBoxesOpened);
            Assert.True(PlayerInventory.Coins >= 100);
        }
    }
}
