/*
 * Checks what happens when the app is left and how the leaderboards are built. Leaving is
 * simulated by broadcasting OnApplicationPause(true), after which the tests look up scheduled
 * notifications by id in Manager.Instance. Id 7 is the area reminder, whose text counts the levels
 * left until the next area, and id 5 falls at the end of the tiger's stamina cooldown. The
 * leaderboard tests cover the NPC rows mixed with the local highscore, the private comparer
 * together with ProcessNewFriendList, and the beaten entries collected by the Galbezo board.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CloudOnce;
using Facebook.Unity;
using Galbezo.Social.Leaderboard;
using UnityEngine;
using UnityEngine.UI;
using UTNotifications;
using _WildCity.Data;
using Xunit;

namespace Tests
{
    public class SocialTests : GameTest
    {
        static ScheduledNotification Scheduled(int id)
        {
            // Returns null when no notification with that id is scheduled, which the tests use to
            // assert that one was skipped.
            return Manager.Instance.ScheduledNotifications.FirstOrDefault(n => n.Id == id);
        }

        static void LeaveApp()
        {
            // OnApplicationPause(true) is the message the engine sends when the app goes to the
            // background, broadcast here to every object in the scene.
            Runtime.Broadcast("OnApplicationPause", true);
        }

        [Fact]
        public void J15_LeavingTheAppSchedulesLocalizedNotifications_NoneWhileOff()
        {
            CloudVariables.LevelReached = 3;
            Type("scene menu");
            Type("wait 1");
            LeaveApp();
            // While AllowNotifications is off, none of ids 2 to 7 is scheduled.
            Assert.DoesNotContain(Manager.Instance.ScheduledNotifications, n => n.Id >= 2 && n.Id <= 7);

            GameSettings.Instance.AllowNotifications = true;
            LeaveApp();
            var reminder = Scheduled(7);
            // At LevelReached 3 the reminder reads 3 levels, and at 9 in the next test it reads 5;
            // both counts come from the area table.
            Assert.Equal("Only 3 levels to go until the next area!", reminder.Text);
            // The reminder falls 24 hours ahead; the range allows for time passing during the
            // test.
            Assert.InRange(reminder.Time, DateTime.Now.AddHours(23.9), DateTime.Now.AddHours(24));
        }

        [Fact]
        public void NotificationsFollowTheAreaTableAndTheStaminaCooldown()
        {
            GameSettings.Instance.AllowNotifications = true;
            CloudVariables.LevelReached = 9;
            Type("scene menu");
            Type("wait 1");
            var rested = DateTime.Now.AddHours(2);
            PlayerInventory.GetAnimalInfo(AnimalType.Tiger).StaminaCooldownFinishTime = rested;
            LeaveApp();
            Assert.Equal("Only 5 levels to go until the next area!", Scheduled(7).Text);
            // Exact equality: the notification takes the cooldown finish time unchanged.
            Assert.Equal(rested, Scheduled(5).Time);

            // Past the last area, and with a rested animal, neither is scheduled.
            CloudVariables.LevelReached = 99;
            // DateTime.MinValue marks the tiger as rested, so id 5 is not scheduled; LevelReached
            // 99 is past the last area, so id 7 is not scheduled either.
            PlayerInventory.GetAnimalInfo(AnimalType.Tiger).StaminaCooldownFinishTime = DateTime.MinValue;
            LeaveApp();
            Assert.Null(Scheduled(7));
            Assert.Null(Scheduled(5));
        }

        [Fact]
        public void J16_LeaderboardRowsFromNpcsAndHighscore_SignInIsCancelled()
        {
            CloudVariables.LevelReached = 5;
            CloudVariables.Highscore = 5000;
            int received = 0;
            Action count = () => received++;
            // Counts score deliveries, where exactly one must follow the menu load; the handler is
            // removed in finally so the static event holds nothing into later tests.
            FacebookHandler.OnScoresReceived += count;
            try
            {
                Type("scene menu");
                Type("wait 1");
                Assert.Equal(1, received);
            }
            finally
            {
                FacebookHandler.OnScoresReceived -= count;
            }

            Type("click LeaderboardTab");
            Type("wait 1");
            var rows = GameObject.Find("Canvas/Tabs/Leaderboard/List").GetComponentsInChildren<FBUsers>(true);
            Func<FBUsers, string, string> text = (row, name) => row.transform.Find(name).GetComponent<Text>().text;
            // Nine NPCs plus the player's own row: a highscore of 5000 places "Your score" sixth,
            // shown as "5,000" on a yellow background.
            Assert.Equal(10, rows.Length);
            Assert.Equal(new[] { "Max", "Linda", "Jeff", "Nicole", "Tony", "Your score", "David", "Amy", "Stella", "Brian" }, rows.Select(r => text(r, "Name")));
            Assert.Equal("6.", text(rows[5], "Placement"));
            Assert.Equal("5,000", text(rows[5], "Score"));
            Assert.Equal(Color.yellow, rows[5].GetComponent<Image>().color);

            Type("click SettingsTab");
            Type("wait 1");
            // The click is reported, but sign-in ends cancelled, so the player stays logged out
            // and the label still reads "Sign in".
            Assert.StartsWith("clicked", Type("click FacebookToggle"));
            Assert.False(FB.IsLoggedIn);
            Assert.Equal("Sign in", GameObject.Find("Canvas/Tabs/Settings/FacebookToggle/Label").GetComponent<Text>().text);
        }

        [Fact]
        public void LeaderboardListIsSortedWithoutRepeatedOrScorelessFriends()
        {
            Type("scene menu");
            var handler = FacebookHandler.Instance;
            var list = new List<Friend>
            {
                new Friend("a", "Ann", 300, Friend.Type.FACEBOOK_FRIEND),
                new Friend("me", "Me", 200, Friend.Type.ME),
                new Friend("a", "Ann", 300, Friend.Type.SOCIALPLATFORM_FRIEND),
                new Friend("b", "Bob", 0, Friend.Type.SOCIALPLATFORM_GLOBAL),
                new Friend((Sprite)null, "Npc", 500, Friend.Type.NPC),
            };
            // The comparer is a private nested type created by reflection and orders by descending
            // score (500, 300, 300, 200, 0); ProcessNewFriendList then keeps one Ann and drops
            // scoreless Bob.
            var compare = (IComparer<Friend>)Activator.CreateInstance(typeof(FacebookHandler).GetNestedType("FriendCompare", BindingFlags.NonPublic));
            list.Sort(compare);
            typeof(FacebookHandler).GetMethod("ProcessNewFriendList", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(handler, new object[] { list });
            Assert.Equal(new[] { "Npc", "Ann", "Me" }, list.Select(f => f.Name));
        }

        [Fact]
        public void GalbezoLeaderboard_ListsNpcsAndReportedScore_CollectsBeatenEntries()
        {
            Type("scene galbezo");
            Type("wait 1");
            var board = UnityEngine.Object.FindObjectOfType<Leaderboard>();
            // The scene starts with three NPCs followed by the local "You" entry.
            Assert.Equal(new[] { "Max", "Tony", "Amy", "You" }, board.Entries.Select(e => e.Name));

            board.ReportNewLocalUserScore(50);
            var beaten = new List<LeaderboardEntry>();
            // Raising the score from 50 to 70 lifts You above Tony alone, so only Tony is
            // collected; the first report, made without a list, collects nothing.
            board.ReportNewLocalUserScore(70, beaten);
            Assert.Equal(new[] { "Tony" }, beaten.Select(e => e.Name));
            Assert.Equal(new[] { "Max", "You", "Tony", "Amy" }, board.Entries.Select(e => e.Name));

            // A lower score changes nothing and collects nothing.
            board.ReportNewLocalUserScore(10, beaten);
            Assert.Single(beaten);
            Assert.Equal(70, board.Entries[1].Score);
        }
    }
}
