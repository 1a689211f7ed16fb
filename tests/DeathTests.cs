/*
 * Plays level 3, kills the player, and checks the continue menu, the revive cost, the life-pack
 * offer and the results screen. `Run` sets the lives, coins and level progress and loads level 3,
 * then taps forward twelve times. `Die` waits out a revive's invincibility, kills the player and
 * waits for the menu, so each death in a test must come after a `Run`. The tests change the
 * private `_try` field on `ContinueMenu` through reflection to reach high revive costs without
 * dying many times.
 */
using System.Reflection;
using CloudOnce;
using SIS;
using UnityEngine;
using UnityEngine.UI;
using _WildCity;
using _WildCity.Data;
using _WildCity.Map;
using Xunit;

namespace Tests
{
    public class DeathTests : GameTest
    {
        static bool Shown(string menu)
        {
            // Checks whether the menu's Canvas is enabled, so a menu object that exists but is
            // hidden counts as not shown.
            return GameObject.Find(menu).GetComponent<Canvas>().enabled;
        }

        static string Text(string path)
        {
            // `GameObject.Find` returns null when no active object matches, so a missing path
            // throws here and fails the test.
            return GameObject.Find(path).GetComponent<Text>().text;
        }

        /// <summary>Level 3 with a fresh inventory and the lives and coins given, the player 12 rows in (past the
        /// first 10).</summary>
        static void Run(int lifes, int coins)
        {
            PlayerInventory.Load();
            CloudVariables.LevelReached = 2;
            DBManager.SetFunds("lifes", lifes);
            DBManager.SetFunds("coins", coins);
            Type("scene game 3");
            Type("wait 1");
            // Twelve taps with 0.2 s between them move the player past the first 10 rows, where a
            // death brings the continue menu.
            for (int i = 0; i < 12; i++)
            {
                Type("tap");
                Type("wait 0.2");
            }
        }

        /// <summary>A death once a revive's invincibility is over; the continue screen shows a second later.</summary>
        static void Die()
        {
            Type("wait 2.1");
            Player.Instance.Die(KillReason.Sewer, DeathAnims.Generic);
            // The extra 0.1 s gives the one-second delay before the continue menu time to pass.
            Type("wait 1.1");
        }

        [Fact]
        public void J22_DeathOffersARevive_TheCostRises_ShortLivesOfferALifePack_TimeoutShowsResults_TheMenuBooksTheCoins()
        {
            Run(2, 5000);
            Die();
            Assert.True(Shown("ContinueMenu"));
            // Time scale 0 keeps the game paused while the continue menu is open.
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal("1x", Text("ContinueMenu/Panel/ContinuePanel/Cost"));
            var fill = GameObject.Find("ContinueMenu/Panel/Distance/Bar").GetComponent<Image>().fillAmount;
            Assert.True(fill > 0);
            // The bar's fill is the player's logical position divided by the level length,
            // compared to 3 decimals.
            Assert.Equal((float) Player.Instance.LogicalPosition / MapManager.Instance.LevelLength, fill, 3);
            Type("click Continue");
            Assert.False(Player.Instance.IsDead);
            Assert.False(Shown("ContinueMenu"));
            // The first revive costs one of the two lives, leaving 1.
            Assert.Equal(1, PlayerInventory.Lifes);

            Die();
            Assert.Equal("2x", Text("ContinueMenu/Panel/ContinuePanel/Cost"));
            Type("click Continue");
            // The second revive costs 2 but only 1 life is left, so Continue offers 5 lives for
            // 4,500 coins.
            Assert.Equal("+5", Text("ContinueMenu/Panel/UseCoins/Lifes"));
            Assert.Equal("4,500", Text("ContinueMenu/Panel/UseCoins/Cost"));
            Type("click BuyLifes");
            Assert.False(Player.Instance.IsDead);
            // Buying gives 1 + 5 − 2 = 4 lives, and 5000 − 4500 leaves 500 coins.
            Assert.Equal(4, PlayerInventory.Lifes);
            Assert.Equal(500, PlayerInventory.Coins);

            Die();
            Assert.Equal("3x", Text("ContinueMenu/Panel/ContinuePanel/Cost"));
            // Six seconds with no input let the continue menu time out into results.
            Type("wait 6");
            Assert.False(Shown("ContinueMenu"));
            Assert.True(Shown("ResultsMenu"));
            Assert.NotNull(GameObject.Find("ResultsMenu/Lost"));
            var collected = ScoreManager.Instance.Coins;
            Assert.True(collected > 0);
            Assert.Equal(collected.ToString(), Text("ResultsMenu/Coins"));
            Type("click Menu");
            Type("wait 5");
            // The menu's total is the 500 left after the purchase plus the coins collected in the
            // run.
            Assert.Equal((500 + collected).ToString(), Text("Canvas/Top/Coins"));
            Assert.False(LoadingManager.Instance.GetComponentInChildren<Camera>().enabled);
        }

        [Fact]
        public void TheReviveCostStopsAtTheHugePack_ShortLivesGetTheSmallestPackThatCoversIt()
        {
            Run(400, 0);
            var cost = typeof(ContinueMenu).GetField("_try", BindingFlags.NonPublic | BindingFlags.Instance);
            // Setting the counter to 149 puts the next revives at the top of the cost range, where
            // the shown cost stays at 150x.
            cost.SetValue(ContinueMenu.Instance, 149);
            Die();
            Type("click Continue");
            Die();
            Assert.Equal("150x", Text("ContinueMenu/Panel/ContinuePanel/Cost"));
            Type("click Continue");
            Die();
            Assert.Equal("150x", Text("ContinueMenu/Panel/ContinuePanel/Cost"));

            DBManager.SetFunds("lifes", 2);
            cost.SetValue(ContinueMenu.Instance, 8);
            Type("click Continue");
            // With 2 lives and the counter at 8, the offer is the 10-life pack for 9,000, not the
            // 5-life one.
            Assert.Equal("+10", Text("ContinueMenu/Panel/UseCoins/Lifes"));
            Assert.Equal("9,000", Text("ContinueMenu/Panel/UseCoins/Cost"));
            // Skip taps in the first second are ignored, so the test waits before skipping.
            Type("wait 1");
            Type("click UseCoins/Skip");
            Type("click Menu");
            Type("wait 5");
            Run(0, 0);
            cost.SetValue(ContinueMenu.Instance, 80);
            Die();
            Type("click Continue");
            // With no lives and the counter at 80, the offer rises to the 150-life pack.
            Assert.Equal("+150", Text("ContinueMenu/Panel/UseCoins/Lifes"));
        }

        [Fact]
        public void AnEarlyDeathGoesStraightToResults_ResultsComeOncePerDeath_SkipTapsInTheFirstSecondAreIgnored()
        {
            PlayerInventory.Load();
            Type("scene game 3");
            Type("wait 1");
            // A single tap leaves the player within the first rows, so the death skips the
            // continue menu.
            Type("tap");
            Player.Instance.Die(KillReason.Sewer, DeathAnims.Generic);
            Type("wait 1.1");
            Assert.False(Shown("ContinueMenu"));
            Assert.True(Shown("ResultsMenu"));

            Run(0, 0);
            // Adds 5 coins, so the coins booked at the results are more than zero.
            ScoreManager.Instance.AddCoins(5);
            Die();
            Type("click ContinueMenu/Panel/ContinuePanel/Skip");
            // A skip tap within the first second leaves the menu open.
            Assert.True(Shown("ContinueMenu"));
            Type("wait 1");
            Type("click ContinueMenu/Panel/ContinuePanel/Skip");
            Assert.False(Shown("ContinueMenu"));
            Assert.True(Shown("ResultsMenu"));
            Assert.Equal(ScoreManager.Instance.Coins, PlayerInventory.Coins);
            Type("wait 6");
            // Six more seconds must not book the coins again, so the results are handled once per
            // death.
            Assert.Equal(ScoreManager.Instance.Coins, PlayerInventory.Coins);
        }
    }
}
