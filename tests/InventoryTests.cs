/*
 * Checks the player inventory and the menu economy: the starting inventory and its saving, coins
 * and lives, levelling animals and powerups from their popups, stamina and its cooldown, badges,
 * max levels and card totals. The static Economy helper writes each test's saved progress, resets
 * the inventory statics, adds reward boxes and then loads the menu, so a test starts from the
 * coins, reached level and boxes it passes. Its Type, Find, Text and Shown wrappers let tests send
 * commands and read the UI by hierarchy path. Most tests call Economy.Menu first and then compare
 * inventory values with the texts the menu shows.
 */
using System;
using System.Linq;
using System.Reflection;
using CloudOnce;
using CloudOnce.Internal.Utils;
using SIS;
using UnityEngine;
using UnityEngine.UI;
using _WildCity;
using _WildCity.Data;
using _WildCity.Rewards;
using Xunit;

namespace Tests
{
    /// <summary>The saved progress the economy tests start from: the menu tutorials that would point the
    /// hand (and lock input) are done.</summary>
    static class Economy
    {
        /// <summary>
        /// The order matters: progress and tutorials are written, the statics are cleared and boxes
        /// are added, and only then is the menu scene loaded, after everything it shows has been
        /// set.
        /// </summary>
        public static void Menu(int coins, int levelReached = 5, params string[] boxes)
        {
            CloudVariables.LevelReached = levelReached;
            DBManager.SetFunds("coins", coins);
            // Eleven tutorial types are marked done.
            var done = new[] { TutorialManager.TutorialType.AnimalLevelup, TutorialManager.TutorialType.PowerupLevelup, TutorialManager.TutorialType.Lives,
                TutorialManager.TutorialType.BoxesSlots, TutorialManager.TutorialType.LockedBoxUnlock, TutorialManager.TutorialType.AnimalsUnlockStarted,
                TutorialManager.TutorialType.AnimalsUnlockComplete, TutorialManager.TutorialType.ItemUse, TutorialManager.TutorialType.OpenAllButton,
                TutorialManager.TutorialType.FreeBoxesUnlock, TutorialManager.TutorialType.DiamondChestUnlocked };
            // Turns the types into their int values and joins them, giving for example
            // {"TutorialsDone":[3,7]}, then base64-encodes the JSON the same way the other tests
            // do by hand.
            CloudVariables.TutorialsDone = CloudOnceUtils.ToBase64String("{\"TutorialsDone\":[" + string.Join(",", done.Select(t => (int)t)) + "]}");
            // A fresh start of the app: Runtime.Reset forgets the last test's objects without OnDestroy
            // (their handlers stay), and the inventory statics still say loaded.
            PlayerInventory.ClearEvents();
            // HasLoaded is set through reflection, and the private _instance is nulled, so that
            // the last test's box inventory is not reused.
            typeof(PlayerInventory).GetProperty("HasLoaded").SetValue(null, false);
            typeof(RewardBoxesInventory).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // Sets both display delays to 0 in one chained assignment, so texts read right after a
            // change already show the new value.
            CoinDisplay.Delay = LifeDisplay.Delay = 0;
            // Each name goes through the generic box factory; with no names passed, no box is
            // added.
            foreach (var b in boxes)
                RewardBoxesInventory.Instance.AddBoxToInventory(RewardBoxFactory.CreateGenericRewardBox(b));
            Type("scene menu");
            Type("wait 1");
        }

        /// <summary>
        /// Splits on single spaces, so a path passed as an argument must not contain spaces.
        /// </summary>
        public static string Type(string line) { return Host.Program.Run(line.Split(' ')); }

        public static GameObject Find(string path) { return GameObject.Find(path); }

        public static string Text(string path) { return Find(path).GetComponent<Text>().text; }

        /// <summary>
        /// False both when the object is not found and when it or one of its parents is inactive.
        /// </summary>
        public static bool Shown(string path) { var g = Find(path); return g != null && g.activeInHierarchy; }
    }

    public class InventoryTests : GameTest
    {
        /// <summary>
        /// Hierarchy prefixes of the two info popups' panels; tests append a child name such as
        /// LevelUp or UpgradeBar/Cards.
        /// </summary>
        const string Animal = "Canvas/Popups/AnimalInfo/Panel/";
        const string Powerup = "Canvas/Popups/PowerupInfo/Panel/";

        [Fact]
        public void J1_FreshInventoryHasTigerAtLevel1_SavedStateSurvivesARestart()
        {
            // Zero coins and level 0, which stands for a brand-new player.
            Economy.Menu(0, 0);
            Type("click CollectionTab");
            Assert.Equal(AnimalType.Tiger, PlayerInventory.SelectedAnimalType);
            Assert.Equal(new[] { AnimalType.Tiger }, PlayerInventory.AllAnimalTypes.Where(PlayerInventory.HasAnimal).ToArray());
            Assert.All(PlayerInventory.AllPowerupTypes, p => Assert.Equal(0, PlayerInventory.GetPowerupInfo(p).Level));
            Assert.Equal("1", Economy.Text("Canvas/Tabs/Collection/Animals/Tiger/level"));

            PlayerInventory.AddAnimal(AnimalType.Elephant, 3);
            // Reloading PlayerPrefs and resetting the runtime stand in for an app restart; the
            // elephant's 3 cards must come back from what was saved.
            PlayerPrefs.Reload();
            Runtime.Reset();
            PlayerInventory.ClearEvents();
            Type("scene menu");
            Type("click CollectionTab");
            Assert.Equal(3, PlayerInventory.GetAnimalInfo(AnimalType.Elephant).Amount);
            Assert.Equal("1", Economy.Text("Canvas/Tabs/Collection/Animals/Elephant/level"));
        }

        [Fact]
        public void J2_CoinsAddUpAndAreSpent_TooFewOpensTheSmallestCoveringPack()
        {
            Economy.Menu(1000);
            PlayerInventory.AddCoins(500, false);
            // 1000 + 500 - 300 = 1,200, displayed with a thousands separator.
            Assert.True(PlayerInventory.UseCoins(300, null));
            Assert.Equal("1,200", Economy.Text("Canvas/Top/Coins"));
            // 3 lives added and 1 used leaves 2, so the player held no lives before.
            PlayerInventory.AddLifes(3, "test");
            PlayerInventory.UseLifes();
            Assert.Equal("2", Economy.Text("Canvas/Top/Lifes"));

            // A failed purchase returns false and offers a coin pack: 9000 against 1,200 is 7,800
            // short and offers the 8,000 pack, while 45000 is 43,800 short and offers the 45,000
            // pack.
            Assert.False(PlayerInventory.UseCoins(9000, null));
            Assert.Equal("8,000", Economy.Text("Canvas/Popups/NoFunds/Panel/Content/CoinPack(Clone)/buyButton/Amount"));
            Assert.False(PlayerInventory.UseCoins(45000, null));
            Assert.Equal("45,000", Economy.Text("Canvas/Popups/NoFunds/Panel/Content/CoinPack(Clone)/buyButton/Amount"));
            // Neither failed purchase took any coins.
            Assert.Equal(1200, PlayerInventory.Coins);
        }

        [Fact]
        public void J3_AnimalPopupLevelsUpWithCardsAndCoins_RunSelectsIt()
        {
            Economy.Menu(600);
            PlayerInventory.AddAnimal(AnimalType.Elephant, 6);
            Type("click CollectionTab");
            Type("click Animals/Elephant");
            // At level 1 the elephant has 6 cards against the 5 needed, and the level up costs
            // 500.
            Assert.Equal(new[] { "1", "Normal", "6/5", "500" }, new[] { "Level", "Rarity", "UpgradeBar/Cards", "LevelUp/Cost" }.Select(p => Economy.Text(Animal + p)));

            // The level up leaves 6 - 5 = 1 card and 600 - 500 = 100 coins; level 2 needs 10 cards
            // and gives 310 stamina.
            Type("click " + Animal + "LevelUp");
            var info = PlayerInventory.GetAnimalInfo(AnimalType.Elephant);
            Assert.Equal(new[] { 2, 1, 310 }, new[] { info.Level, info.Amount, info.Stamina });
            Assert.Equal(100, PlayerInventory.Coins);
            Assert.Equal("1/10", Economy.Text(Animal + "UpgradeBar/Cards"));

            Type("click " + Animal + "Run");
            Assert.Equal(AnimalType.Elephant, PlayerInventory.SelectedAnimalType);
        }

        [Fact]
        public void J4_PowerupPopupLevelsUpThroughItsCollectionItem()
        {
            Economy.Menu(1500);
            PlayerInventory.AddPowerup(PowerupType.Dash, 12);
            Type("click CollectionTab");
            Type("click Powerups/Dash");
            // 12 cards against the 10 needed; levelling up takes 1500 - 500 = 1000 coins.
            Assert.Equal("12/10", Economy.Text(Powerup + "UpgradeBar/Cards"));
            Type("click " + Powerup + "LevelUp");
            Assert.Equal(2, PlayerInventory.GetPowerupInfo(PowerupType.Dash).Level);
            Assert.Equal(500, PlayerInventory.Coins);
            Assert.Equal("2", Economy.Text("Canvas/Tabs/Collection/Powerups/Dash/level"));
        }

        [Fact]
        public void J5_ARunSpendsStaminaAndStartsTheCooldown_CountdownShows_ResetForCoinsAndNextFreeAnimal()
        {
            Economy.Menu(100);
            PlayerInventory.AddAnimal(AnimalType.Lion, 1);
            // A level 3 tiger starts the run with 325 stamina, as checked below.
            PlayerInventory.GetAnimalInfo(AnimalType.Tiger).Level = 3;
            PlayerInventory.SelectedAnimalType = AnimalType.Tiger;
            Type("scene game 3");
            Type("wait 1");
            Assert.Equal(325, PlayerInventory.SelectedAnimalInfo.Stamina);
            // Stamina is cut to 4 and then five hops follow, one more than it covers.
            PlayerInventory.SelectedAnimalInfo.Stamina = 4;
            for (int i = 0; i < 5; i++) { Type("tap"); Type("wait 0.2"); }
            Player.Instance.Die(KillReason.Sewer, DeathAnims.Generic);
            Type("wait 2");
            Type("click Menu");
            Type("wait 2");
            Assert.Equal(0, PlayerInventory.SelectedAnimalInfo.Stamina);
            // Running out sets the cooldown end between 299 and 300 minutes from now.
            Assert.InRange((PlayerInventory.SelectedAnimalInfo.StaminaCooldownFinishTime - DateTime.Now).TotalMinutes, 299, 300);
            Assert.True(Economy.Shown("Canvas/Tabs/Play/AnimalStats/Countdown"));
            Assert.Equal("0", Economy.Text("Canvas/Tabs/Play/Stamina/Reset/Cost/Text"));
            Assert.True(Economy.Shown("Canvas/Tabs/Play/Stamina/NextFree/Button"));

            // The reset refills the selected animal to the same 325.
            Type("click Stamina/Reset");
            Assert.Equal(325, PlayerInventory.SelectedAnimalInfo.Stamina);
            Type("wait 1");
            // A level 3 tiger gets 4 powerups, in line with 2 at level 1 and 5 at level 4 in the
            // test further down.
            Assert.Equal("4", Economy.Text("Canvas/Tabs/Play/AnimalStats/Powerups/Amount"));

            // A cooldown an hour away brings back the Next Free button, which switches to the
            // lion, the only other animal owned.
            PlayerInventory.SelectedAnimalInfo.StaminaCooldownFinishTime = DateTime.Now.AddHours(1);
            Type("wait 1");
            Type("click NextFree/Button");
            Assert.Equal(AnimalType.Lion, PlayerInventory.SelectedAnimalType);
        }

        [Fact]
        public void NextFreeAnimalAnswersAgainInACooldownAfterOneThatEndedWhileShown()
        {
            Economy.Menu(0);
            PlayerInventory.AddAnimal(AnimalType.Lion, 1);
            // A cooldown ends one second later: the button shows, and after 1.1 s of real time it
            // has hidden.
            PlayerInventory.SelectedAnimalInfo.StaminaCooldownFinishTime = DateTime.Now.AddSeconds(1);
            Type("wait 1");
            Assert.True(Economy.Shown("Canvas/Tabs/Play/Stamina/NextFree/Button"));
            System.Threading.Thread.Sleep(1100);
            Type("wait 1");
            Assert.False(Economy.Shown("Canvas/Tabs/Play/Stamina/NextFree/Button"));

            // A new cooldown must bring the button back, and it must still switch the animal.
            PlayerInventory.SelectedAnimalInfo.StaminaCooldownFinishTime = DateTime.Now.AddHours(1);
            Type("wait 1");
            Type("click NextFree/Button");
            Assert.Equal(AnimalType.Lion, PlayerInventory.SelectedAnimalType);
        }

        [Fact]
        public void J6_BadgesCountNewItemsAndLevelUps_HideAtZero()
        {
            Economy.Menu(5000);
            PlayerInventory.AddPowerup(PowerupType.Dash, 12);
            Type("click CollectionTab");
            Type("wait 1");
            // The tab badge's 3 is the sum of the 2 new items and 1 level-up available.
            Assert.Equal("3", Economy.Text("Canvas/TabButtons/CollectionTab/Badge"));
            Assert.Equal("2", Economy.Text("Canvas/Tabs/Collection/NewBadge"));
            Assert.Equal("1", Economy.Text("Canvas/Tabs/Collection/LevelupBadge"));

            Type("click Powerups/Dash");
            Type("click " + Powerup + "LevelUp");
            Type("click Animals/Tiger");
            Assert.False(Economy.Shown("Canvas/Tabs/Collection/LevelupBadge"));
            // Leaving and entering the tab again clears the new-items count and, with it, the tab
            // badge.
            Type("click PlayTab");
            Type("click CollectionTab");
            Type("wait 1");
            Assert.False(Economy.Shown("Canvas/Tabs/Collection/NewBadge"));
            Assert.False(Economy.Shown("Canvas/TabButtons/CollectionTab/Badge"));
        }

        [Fact]
        public void LevelUpIsRefusedWithoutCards_WithoutCoinsOpensTheOffer_AndStopsAtMaxLevel()
        {
            Economy.Menu(400);
            PlayerInventory.AddAnimal(AnimalType.Tiger, 3);
            Type("click CollectionTab");
            Type("click Animals/Tiger");
            // 3 cards fall short of the 5 needed, so the button is not interactable and a click
            // leaves level 1.
            Assert.False(Economy.Find(Animal + "LevelUp").GetComponent<Button>().interactable);
            Type("click " + Animal + "LevelUp");
            Assert.Equal(1, PlayerInventory.SelectedAnimalInfo.Level);

            // With 5 cards but 400 coins against the 500 cost, the no-funds popup opens and the
            // coins are untouched.
            PlayerInventory.AddAnimal(AnimalType.Tiger, 2);
            Type("click Animals/Tiger");
            Type("click " + Animal + "LevelUp");
            Assert.Equal(1, PlayerInventory.SelectedAnimalInfo.Level);
            Assert.True(Economy.Shown("Canvas/Popups/NoFunds/Panel"));
            Assert.Equal(400, PlayerInventory.Coins);

            // At the max levels neither check passes, even with 500 shield cards, and no level-ups
            // are counted.
            PlayerInventory.SelectedAnimalInfo.Level = PlayerInventory.AnimalsMaxLevel;
            PlayerInventory.AddPowerup(PowerupType.Shield, 500);
            PlayerInventory.GetPowerupInfo(PowerupType.Shield).Level = PlayerInventory.PowerupsMaxLevel;
            Assert.False(PlayerInventory.CheckAnimalLevelUpAmountOnly(AnimalType.Tiger));
            Assert.False(PlayerInventory.CheckPowerupLevelUpAmountOnly(PowerupType.Shield));
            Assert.Equal(0, PlayerInventory.GetLevelupsAvailable());
            Type("click Powerups/Shield");
            Assert.True(Economy.Shown(Powerup + "MaxLevel"));
            Assert.False(Economy.Shown(Powerup + "LevelUp"));
        }

        [Fact]
        public void MaxCardsAreSuffixSumsOfTheRequiredCards()
        {
            // Each entry is the sum of the required cards from its index to the end; the
            // differences between neighbours give the per-step needs 1, 5, 10, 15, 20, 30, 50, 75,
            // 125 and 250 for animals, and 1, 10, 25, 75 and 150 for powerups.
            Assert.Equal(new[] { 581, 580, 575, 565, 550, 530, 500, 450, 375, 250 }, PlayerInventory.MaxAnimalCards);
            Assert.Equal(new[] { 261, 260, 250, 225, 150 }, PlayerInventory.MaxPowerupCards);
        }

        [Fact]
        public void PowerupAmountIsTheRarityStartPlusLevels_NextFreeAnimalHasTheMostOffCooldown()
        {
            Economy.Menu(0);
            var tiger = PlayerInventory.GetAnimalInfo(AnimalType.Tiger);
            // Level 1 gives 2 and level 4 gives 5, one more for each level above the start.
            Assert.Equal(2, tiger.PowerupAmount);
            tiger.Level = 4;
            Assert.Equal(5, tiger.PowerupAmount);

            // With only the tiger owned there is no other animal to offer.
            Assert.Null(PlayerInventory.GetNextFreeAnimal());
            PlayerInventory.AddAnimal(AnimalType.Lion, 1);
            PlayerInventory.AddAnimal(AnimalType.Panda, 1);
            PlayerInventory.GetAnimalInfo(AnimalType.Lion).Level = 3;
            // The level 3 lion is picked over the panda; once the lion is cooling down, the panda
            // is next.
            Assert.Equal(AnimalType.Lion, PlayerInventory.GetNextFreeAnimal());
            PlayerInventory.GetAnimalInfo(AnimalType.Lion).StaminaCooldownFinishTime = DateTime.Now.AddMinutes(5);
            Assert.Equal(AnimalType.Panda, PlayerInventory.GetNextFreeAnimal());
        }

        [Fact]
        public void StaminaRefillsOnlyOnceTheCooldownIsOver()
        {
            Economy.Menu(0);
            var tiger = PlayerInventory.GetAnimalInfo(AnimalType.Tiger);
            tiger.Level = 2;
            tiger.StaminaCooldownFinishTime = DateTime.Now.AddMinutes(5);
            // While the cooldown runs, stamina stays 0; once it is one second past, the check
            // refills a level 2 tiger to 310.
            tiger.CheckResetStamina();
            Assert.Equal(0, tiger.Stamina);
            tiger.StaminaCooldownFinishTime = DateTime.Now.AddSeconds(-1);
            tiger.CheckResetStamina();
            Assert.Equal(310, tiger.Stamina);
        }
    }
}
