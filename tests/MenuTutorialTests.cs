/*
 * Checks the menu's tutorials and popups over imitated app restarts: what the reached level
 * unlocks on the play and shop tabs, the one-time leaderboard intro, pointing hands that block
 * other clicks, the order of upgrade tutorials and whether popups leave time frozen. Restart
 * clears the statics a run leaves behind, rereads PlayerPrefs and reloads the menu, so whatever is
 * set through CloudVariables, PlayerInventory or DBManager before it is what the menu starts from.
 * Shown and HandOn look objects up among active ones, and HandOn reports the name of the parent a
 * hand sits under.
 */
using System;
using System.Linq;
using System.Reflection;
using CloudOnce;
using SIS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using _WildCity.Data;
using _WildCity.Map;
using _WildCity.UI;
using TT = TutorialManager.TutorialType;

namespace Tests
{
    public class MenuTutorialTests : GameTest
    {
        /// <summary>A new start of the app: saved state read again, the statics a run leaves behind cleared.</summary>
        static void Restart()
        {
            // LastPlayedLevel is static, so it is set through reflection with a null target,
            // whatever the access of its setter.
            typeof(MapManager).GetProperty("LastPlayedLevel").SetValue(null, 0);
            LevelSelectionMenu.WonLastLevel = false;
            PlayerPrefs.Reload();
            Runtime.Reset();
            Type("scene menu");
            Type("wait 1");
        }

        static bool Shown(string path)
        {
            // GameObject.Find only sees active objects, so an inactive one counts as not shown.
            return GameObject.Find(path) != null;
        }

        static string HandOn(string hand = "Hand")
        {
            var go = GameObject.Find(hand);
            // In these asserts the hand's parent is the control it points at, so its name
            // identifies that control; no hand gives null.
            return go == null ? null : go.transform.parent.name;
        }

        [Fact]
        public void J14_MenuShowsWhatTheLevelReachedUnlocks_AndMarksItDoneOnce()
        {
            Restart();
            // Without any level reached the slot machine and both boxes stay hidden and the shop
            // boxes are off.
            Assert.False(Shown("Canvas/Tabs/Play/Slotmachine"));
            Assert.False(Shown("Canvas/Tabs/Play/Boxes/Free"));
            Assert.False(Shown("Canvas/Tabs/Play/Boxes/Diamond"));
            Assert.False(TutorialManager.Instance.ShopBoxesEnabled);

            CloudVariables.LevelReached = 7;
            Restart();
            // Level 7 shows the slot machine and makes the shop's box group interactable; level 8
            // adds the free box and marks the slot machine unlock as done.
            Assert.True(Shown("Canvas/Tabs/Play/Slotmachine"));
            Assert.False(Shown("Canvas/Tabs/Play/Boxes/Free"));
            Type("click ShopTab");
            Assert.True(GameObject.Find("Canvas/Tabs/Shop/Items/Boxes").GetComponent<CanvasGroup>().interactable);

            CloudVariables.LevelReached = 8;
            Restart();
            Assert.True(Shown("Canvas/Tabs/Play/Boxes/Free"));
            Assert.True(TutorialManager.Instance.IsDone(TT.SlotmachineUnlock));
            // A further restart with the same progress must leave TutorialsDone unchanged, so an
            // unlock already marked is not marked again.
            var done = CloudVariables.TutorialsDone;
            Restart();
            Assert.Equal(done, CloudVariables.TutorialsDone);
        }

        [Fact]
        public void IntroShowsOnFirstOpeningOnly_AndIsKeptOnceProgressExists()
        {
            const string intro = "Compare your score with your friends on the leaderboard.";
            Func<string> popup = () => Shown("Canvas/Popups/Window") ? GameObject.Find("Canvas/Popups/Window/Text").GetComponent<Text>().text : null;
            // Before any level is reached nothing is saved, so the intro comes again after a restart.
            Restart();
            Type("click LeaderboardTab");
            Type("wait 1");
            Assert.Equal(intro, popup());
            Restart();
            Type("click LeaderboardTab");
            Type("wait 1");
            Assert.Equal(intro, popup());

            // Once LevelReached has a value, dismissing the intro with OK is kept: neither a tab
            // switch nor a restart brings it back.
            CloudVariables.LevelReached = 0;
            Restart();
            Type("click LeaderboardTab");
            Type("wait 1");
            Type("click OkButton");
            Type("click PlayTab");
            Type("click LeaderboardTab");
            Type("wait 1");
            Assert.NotEqual(intro, popup());
            Restart();
            Type("click LeaderboardTab");
            Type("wait 1");
            Assert.NotEqual(intro, popup());
        }

        [Fact]
        public void AnimalsUnlockHandIgnoresOtherClicks_AndMovesOnWithThePointedOne()
        {
            CloudVariables.LevelReached = 3;
            Restart();
            // The new Elephant plus the started flag set up the animals unlock tutorial, whose
            // first hand points at CollectionTab from the bottom.
            PlayerInventory.AddAnimal(AnimalType.Elephant, 1, true);
            TutorialManager.Instance.SetDone(TT.AnimalsUnlockStarted);
            Type("wait 1");
            Assert.Equal("CollectionTab", HandOn("HandBottom"));

            // While a hand is shown, Type reports clicks on other controls as ignored and lets
            // only the pointed one through.
            Assert.StartsWith("click ignored", Type("click ShopTab"));
            Assert.StartsWith("clicked", Type("click CollectionTab"));
            Type("wait 1");
            Assert.Equal("Elephant", HandOn());
            Assert.StartsWith("click ignored", Type("click Tiger"));
            Assert.StartsWith("clicked", Type("click Elephant"));
            Type("wait 1");
            // Clicking the Elephant completes the tutorial and the hand moves on to the Run
            // button.
            Assert.True(TutorialManager.Instance.IsDone(TT.AnimalsUnlockComplete));
            Assert.Equal("Run", HandOn());
        }

        [Fact]
        public void UpgradeTutorialStartsOnceWhenUnlocksAreMarkedInTheSameCheck()
        {
            CloudVariables.LevelReached = 9;
            Restart();
            PlayerInventory.AddAnimal(AnimalType.Tiger, 4, true);
            DBManager.SetFunds("coins", 1000);
            // Clearing TutorialsDone before the restart makes the menu find several unlocks to
            // mark in the same check.
            CloudVariables.TutorialsDone = string.Empty;
            Restart();
            Type("click CollectionTab");
            Type("wait 1");
            Type("click Tiger");
            Type("wait 1");
            // That check must record no ArgumentException in Runtime.Exceptions, and the upgrade
            // tutorial ends with the hand on LevelUp.
            Assert.Empty(Runtime.Exceptions.OfType<ArgumentException>());
            Assert.Equal("LevelUp", HandOn());
        }

        [Fact]
        public void OneUpgradeTutorialRunsAtATime_TheAnimalOneFirst()
        {
            CloudVariables.LevelReached = 9;
            Restart();
            // A Tiger and a Dash power-up both upgradable with 5000 coins make two upgrade
            // tutorials due; the hand goes to the Tiger first.
            PlayerInventory.AddAnimal(AnimalType.Tiger, 10, true);
            PlayerInventory.AddPowerup(PowerupType.Dash, 10);
            DBManager.SetFunds("coins", 5000);
            CloudVariables.TutorialsDone = string.Empty;
            Restart();
            Type("click CollectionTab");
            Type("wait 1");
            Assert.Equal("Tiger", HandOn());
            Type("click Tiger");
            Type("wait 1");
            Type("click LevelUp");
            Type("wait 1");
            // After the animal is levelled the hand moves to Run and no bottom hand appears, so
            // the power-up tutorial has not started alongside it.
            Assert.Equal("Run", HandOn());
            Assert.Null(HandOn("HandBottom"));
        }

        [Fact]
        public void TwoHandsOnOneToggleOrButtonFinishOnceEach_OnItsFirstClick()
        {
            Restart();
            // ShowHand is private and called through reflection; its two boolean arguments are
            // passed as they stand.
            var showHand = typeof(TutorialManager).GetMethod("ShowHand", BindingFlags.NonPublic | BindingFlags.Instance);
            int toggled = 0, clicked = 0;
            Action<string, Action> twice = (path, finished) =>
            {
                var selectable = GameObject.Find(path).GetComponent<Selectable>();
                // The same control gets two hands with the same callback, so one click could fire
                // it twice.
                showHand.Invoke(TutorialManager.Instance, new object[] { selectable, finished, true, false });
                showHand.Invoke(TutorialManager.Instance, new object[] { selectable, finished, true, false });
                Type("wait 0.2");
            };
            twice("Canvas/TabButtons/CollectionTab", () => toggled++);
            Type("click CollectionTab");
            Type("click PlayTab");
            Type("click CollectionTab");
            // Three clicks give a count of 2: both hands finish on the first CollectionTab click
            // and the later clicks add nothing.
            Assert.Equal(2, toggled);

            twice("Canvas/Top/FreeLives", () => clicked++);
            Type("click FreeLives");
            Type("click FreeLives");
            // Likewise for a Button: both callbacks fire on the first FreeLives click and none on
            // the second.
            Assert.Equal(2, clicked);
        }

        [Fact]
        public void AFrozenPopupUnfreezesOnClose_UnderAPlainOneToo_AndAFrozenOneItOpensStaysFrozen()
        {
            Restart();
            var popups = PopupManager.Instance;
            // "a" is opened frozen and "b" plain above it; one OK must bring timeScale back to 1.
            popups.DoPopupWindow("a", null, null, true);
            popups.DoPopupWindow("b");
            Type("wait 0.5");
            Type("click OkButton");
            Assert.Equal(1f, Time.timeScale);

            // "c" is frozen and its close callback opens "d", also frozen, so closing "c" leaves
            // time stopped until "d" is closed too.
            popups.DoPopupWindow("c", null, () => popups.DoPopupWindow("d", null, null, true), true);
            Type("wait 0.5");
            Type("click OkButton");
            Assert.Equal(0f, Time.timeScale);
            Type("wait 0.5");
            Type("click OkButton");
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
