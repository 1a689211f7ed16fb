/*
 * Drives the game through text commands sent to Type (scene loads, waits, taps, swipes and clicks)
 * and checks the tutorial flow. It covers the level 0 intro and tap tutorial, the zoo gate at the
 * level end, the swipe hint at a blocker, powerup tutorials, the coin magnet tutorial section and
 * skipping the intro. The static helpers read the player singleton and the map: Tile gives the
 * player's map cell, Blocked looks at the cell one step ahead, and WalkTo uses both to hop to a
 * row. NewSession reloads the inventory and clears the cutscene's static flag through reflection,
 * so it must run before the scene load that should play the intro.
 */
using System.Linq;
using System.Reflection;
using CloudOnce;
using CloudOnce.Internal.Utils;
using UnityEngine;
using UnityEngine.UI;
using _WildCity;
using _WildCity.Data;
using _WildCity.Map;
using Xunit;
using TT = TutorialManager.TutorialType;

namespace Tests
{
    public class GameTutorialTests : GameTest
    {
        static Player P
        {
            get { return Player.Instance; }
        }

        /// <summary>
        /// Converts the player's transform to map coordinates; comparing it before and after a step
        /// shows whether that step moved the player.
        /// </summary>
        static Point Tile
        {
            get { return MapManager.GetMapPos(P.transform); }
        }

        static bool Blocked
        {
            get
            {
                // Looks one DistanceAxis step ahead of the player's world position; an empty cell
                // counts as blocked just like a top element that is not walkable.
                var ahead = MapManager.Instance.GetElementAt(MapManager.GetMapPos(P.transform.position + P.DistanceAxis));
                return ahead == null || !ahead.TopMost.IsWalkable;
            }
        }

        static string Popup()
        {
            // GameObject.Find only returns active objects, so a null result means no popup window
            // is up and Popup returns null, which lets tests assert that no popup is shown.
            var window = GameObject.Find("Canvas/Popups/Window");
            return window == null ? null : window.GetComponentInChildren<Text>().text;
        }

        /// <summary>A new app session (the intro plays once per session) with a fresh inventory.</summary>
        static void NewSession()
        {
            PlayerInventory.Load();
            // The flag is private and static on a type looked up by name, so it is reached through
            // reflection; setting it to false lets the next scene load play the intro again.
            typeof(MapManager).Assembly.GetType("_WildCity.Map.CutsceneManager")
                .GetField("_hasPlayedScene", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        }

        static void Step(string line)
        {
            // Each input is followed by a short wait, so the hop or swipe has finished before Tile
            // or Blocked is read again.
            Type(line);
            Type("wait 0.2");
        }

        /// <summary>Hops along the sections' free player path, stepping aside where a blocker is in the way.</summary>
        static void WalkTo(int row)
        {
            // A dead player stops advancing, so without the IsDead check the loop could keep
            // tapping without ever reaching the row.
            while (P.LogicalPosition < row && !P.IsDead)
            {
                var tile = Tile;
                if (Blocked)
                {
                    // Tries a swipe right first; if the tile is unchanged, the right side is
                    // closed as well, so it swipes left, then taps to hop forward from wherever it
                    // ended up.
                    Step("swipe right");
                    if (Tile == tile)
                        Step("swipe left");
                    Step("tap");
                    continue;
                }
                var section = MapManager.Instance.SectionMap.GetSectionForLogicalPosition(P.LogicalPosition);
                // Rows that belong to no section have no path data, so the walker just hops.
                if (section == null)
                {
                    Step("tap");
                    continue;
                }
                // The section-local row, which is the coordinate its free path and X positions
                // use; for example, position 12 in a section starting at 10 gives y = 2.
                int y = P.LogicalPosition - section.LogicalStartPosition;
                var path = section.GetFreePlayerPath().Where(p => p.Y == y).ToArray();
                // Finds the section-local X whose world cell is the player's tile, so that it can
                // be compared with the X of the free path.
                var column = section.GetAllXPositions().Where(x => section.GetWorldPosition(new Point(x, y)) == tile).ToArray();
                // At most one sideways swipe per pass: a path X of 3 with the player in column 1
                // gives a swipe right, and the next pass checks again and swipes once more if the
                // player is still off the path.
                if (path.Length > 0 && column.Length > 0 && path.Last().X != column[0])
                    Step(path.Last().X > column[0] ? "swipe right" : "swipe left");
                // A tap only when no swipe moved the player in this pass, so each pass makes a
                // single move.
                if (Tile == tile)
                    Step("tap");
            }
        }

        [Fact]
        public void J23_Level0_TheIntroThenTheTapTutorialUntilTheFirstHop_TheGateClosesForTheDash_ASwipeHintAtABlocker()
        {
            NewSession();
            Type("scene game 0");
            // Waits past the intro; by then the intro object is gone and the tap tutorial shows
            // its popup.
            Type("wait 11");
            Assert.Null(GameObject.Find("IntroScene(Clone)"));
            Assert.NotNull(GameObject.Find("tapTutorialPrefab(Clone)"));
            Assert.Equal("The animals have escaped from the zoo! Tap to hop forward.", Popup());
            Type("click OkButton");
            Type("wait 0.5");
            // Dismissing the popup does not hop: the player is still on the start cell.
            Assert.Equal(new Point(0, 0), Tile);
            Assert.Null(GameObject.Find("tapTutorialPrefab(Clone)"));
            Assert.True(TutorialManager.Instance.IsDone(TT.Tap));

            int end = MapManager.Instance.LevelLength;
            // Walks to five rows before the level end and taps once more; with a 100-row level
            // that is row 95, and the dash model is expected in the pool at row end - 3 = 97.
            WalkTo(end - 5);
            Step("tap");
            Type("wait 1");
            Assert.True(P.IsDead);
            Assert.NotNull(GameObject.Find("ZooGate/Closed"));
            // "show ObjectsPool" returns the pool listing as text, and the assertion matches the
            // start of a position entry.
            Assert.Contains("DashModel(Clone)  @(" + (end - 3) + ", ", Type("show ObjectsPool"));
            Assert.Equal("Run! Get out of the zoo before the keepers catch you!", Popup());
            Type("click OkButton");
            Type("wait 4");
            Assert.NotNull(GameObject.Find("ZooGate/Open"));
            Assert.True(GameObject.Find("ResultsMenu").GetComponent<Canvas>().enabled);
            Assert.Null(GameObject.Find("ResultsMenu/Lost"));
            // Finishing the zoo level leaves LevelReached at 0.
            Assert.Equal(0, CloudVariables.LevelReached);

            // The swipe hint, on the next level: level 0 marks Swipe done for its own run only.
            Type("scene game 1");
            Type("wait 1");
            Step("tap");
            // Adds a blocker at cell (2, 0) directly, so the level has a blocker for the swipe
            // hint to appear at.
            MapManager.Instance.AddElement(new MapElementBlocker(_WildCity.Procedual.GraphicsSections.BiomeType.City, false), new Point(2, 0));
            Step("tap");
            Assert.NotNull(GameObject.Find("swipeTutorialPrefab(Clone)"));
            // A tap against the blocker leaves the hint in place; only the swipe right removes it
            // and marks Swipe as done.
            Step("tap");
            Assert.NotNull(GameObject.Find("swipeTutorialPrefab(Clone)"));
            Step("swipe right");
            Assert.Null(GameObject.Find("swipeTutorialPrefab(Clone)"));
            Assert.True(TutorialManager.Instance.IsDone(TT.Swipe));
        }

        [Fact]
        public void APowerupTutorialShowsOnceForANewlyUnlockedPowerup_ItIsRecorded()
        {
            CloudVariables.LevelReached = 1;
            // Seeds the saved tutorial record as base64 of a JSON list holding the value 2, the
            // same shape that Economy.Menu builds.
            CloudVariables.TutorialsDone = CloudOnceUtils.ToBase64String("{\"TutorialsDone\":[2]}");
            PlayerInventory.Load();
            PlayerInventory.AddPowerup(PowerupType.Dash);
            Type("scene game 2");
            Type("wait 1");
            Assert.Equal("Dash forward several steps.\n\nPick it up on the street to use it.", Popup());
            Assert.Empty(Runtime.Exceptions);

            // Loading the same level again shows no popup, which shows the first showing was
            // recorded.
            Type("scene game 2");
            Type("wait 1");
            Assert.Null(Popup());
            Assert.True(TutorialManager.Instance.IsPowerupTutorialDone(PowerupType.Dash));

            // The inventory is static: the next test starts from a fresh one.
            CloudVariables.ItemsInventory = "";
            PlayerInventory.Load();
        }

        [Fact]
        public void TheCoinMagnetTutorialSectionFollowsTheStart_TheMagnetPullsItsCoinsIn()
        {
            CloudVariables.LevelReached = 3;
            CloudVariables.TutorialsDone = CloudOnceUtils.ToBase64String("{\"TutorialsDone\":[2]}");
            PlayerInventory.Load();
            PlayerInventory.AddPowerup(PowerupType.CoinMagnet);
            Type("scene game 4");
            Type("wait 2");
            // Index 1 is the section right after the start section, and it begins at logical
            // position 1.
            var tutorial = MapManager.Instance.SectionMap.Sections[1];
            Assert.IsType<CoinMagnetTutorialSection>(tutorial);
            Assert.Equal(1, tutorial.LogicalStartPosition);
            Type("click OkButton");
            Type("wait 0.5");
            // After the popup is dismissed and half a second passes, the run coin counter reads 3.
            Assert.Equal("3", GameObject.Find("Canvas/RunCoins").GetComponent<Text>().text);
        }

        [Fact]
        public void J24_TheIntroHoldsThePlayer_ATouchShowsSkipUntilTwoSecondsAfterTheLast_SkipEndsItAtOnce_OncePerSession()
        {
            NewSession();
            Type("scene game 0");
            Type("wait 1");
            var skip = GameObject.Find("Canvas/SkipCutscene").GetComponent<CanvasGroup>();
            Assert.NotNull(GameObject.Find("IntroScene(Clone)"));
            // While the intro plays, the player reports IsDead and so cannot move.
            Assert.True(P.IsDead);
            Assert.Equal(0f, skip.alpha);
            // Taps at 0 s and 0.8 s, then a check at 2.3 s after the first tap and 1.5 s after the
            // last: the button is visible, which it would not be if the two seconds counted from
            // the first tap; 1.5 s later (3 s after the last tap) it has faded.
            Type("tap");
            Type("wait 0.8");
            Type("tap");
            Type("wait 1.5");
            Assert.Equal(1f, skip.alpha);
            Type("wait 1.5");
            Assert.Equal(0f, skip.alpha);

            // The skip works without any wait: the intro is gone, the player is free, the button
            // is inactive and the audio volume is 1.
            Type("click SkipIntro");
            Assert.Null(GameObject.Find("IntroScene(Clone)"));
            Assert.False(P.IsDead);
            Assert.False(skip.gameObject.activeSelf);
            Assert.Equal(1f, AudioListener.volume);

            // A second load in the same session has no intro and no skip button at all.
            Type("scene game 0");
            Type("wait 1");
            Assert.Null(GameObject.Find("IntroScene(Clone)"));
            Assert.Null(GameObject.Find("Canvas/SkipCutscene"));
            Assert.False(P.IsDead);
        }
    }
}
