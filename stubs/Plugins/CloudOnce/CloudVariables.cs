// Stand-in for CloudOnce's generated CloudVariables: the game's cloud variables, kept locally in PlayerPrefs (no cloud).
using System;
using System.Globalization;
using UnityEngine;

namespace CloudOnce
{
    /// <summary>
    /// Setters write PlayerPrefs at once but never call PlayerPrefs.Save, so Unity puts the values
    /// on disk only when the application quits normally; in real CloudOnce a value set here stays
    /// local until the game saves to the cloud, and it can be replaced by cloud data on load.
    /// </summary>
    public static class CloudVariables
    {
        const string Prefix = "CloudOnce.";

        public static int AccountValue
        {
            get { return PlayerPrefs.GetInt(Prefix + "AccountValue", 0); }
            set { PlayerPrefs.SetInt(Prefix + "AccountValue", value); }
        }

        public static int DistanceBoxIndex
        {
            get { return PlayerPrefs.GetInt(Prefix + "DistanceBoxIndex", 0); }
            set { PlayerPrefs.SetInt(Prefix + "DistanceBoxIndex", value); }
        }

        public static int DistanceBoxProgress
        {
            get { return PlayerPrefs.GetInt(Prefix + "DistanceBoxProgress", 0); }
            set { PlayerPrefs.SetInt(Prefix + "DistanceBoxProgress", value); }
        }

        public static bool FacebookConnectDone
        {
            get { return PlayerPrefs.GetInt(Prefix + "FacebookConnectDone", 0) == 1; }
            set { PlayerPrefs.SetInt(Prefix + "FacebookConnectDone", value ? 1 : 0); }
        }

        public static DateTime FreeBoxAvailable
        {
            get { return GetDateTime("FreeBoxAvailable"); }
            set { SetDateTime("FreeBoxAvailable", value); }
        }

        public static DateTime FreeLifesAvailable
        {
            get { return GetDateTime("FreeLifesAvailable"); }
            set { SetDateTime("FreeLifesAvailable", value); }
        }

        public static int Highscore
        {
            get { return PlayerPrefs.GetInt(Prefix + "Highscore", 0); }
            set { PlayerPrefs.SetInt(Prefix + "Highscore", value); }
        }

        public static string ItemsInventory
        {
            get { return PlayerPrefs.GetString(Prefix + "ItemsInventory", string.Empty); }
            set { PlayerPrefs.SetString(Prefix + "ItemsInventory", value); }
        }

        public static DateTime LastAppRatingQuestion
        {
            get { return GetDateTime("LastAppRatingQuestion"); }
            set { SetDateTime("LastAppRatingQuestion", value); }
        }

        /// <summary>
        /// -1 until the first level is reached.
        /// </summary>
        public static int LevelReached
        {
            get { return PlayerPrefs.GetInt(Prefix + "LevelReached", -1); }
            set { PlayerPrefs.SetInt(Prefix + "LevelReached", value); }
        }

        public static uint LifesUsed
        {
            get { return uint.Parse(PlayerPrefs.GetString(Prefix + "LifesUsed", "0"), CultureInfo.InvariantCulture); }
            set { PlayerPrefs.SetString(Prefix + "LifesUsed", value.ToString(CultureInfo.InvariantCulture)); }
        }

        public static string PackageBought
        {
            get { return PlayerPrefs.GetString(Prefix + "PackageBought", string.Empty); }
            set { PlayerPrefs.SetString(Prefix + "PackageBought", value); }
        }

        public static DateTime PowerupBoxAvailable
        {
            get { return GetDateTime("PowerupBoxAvailable"); }
            set { SetDateTime("PowerupBoxAvailable", value); }
        }

        public static int PowerupBoxesOpened
        {
            get { return PlayerPrefs.GetInt(Prefix + "PowerupBoxesOpened", 0); }
            set { PlayerPrefs.SetInt(Prefix + "PowerupBoxesOpened", value); }
        }

        public static int PowerupsUsed
        {
            get { return PlayerPrefs.GetInt(Prefix + "PowerupsUsed", 0); }
            set { PlayerPrefs.SetInt(Prefix + "PowerupsUsed", value); }
        }

        public static string RewardBoxes
        {
            get { return PlayerPrefs.GetString(Prefix + "RewardBoxes", string.Empty); }
            set { PlayerPrefs.SetString(Prefix + "RewardBoxes", value); }
        }

        public static int SelectedPlayerAnimal
        {
            get { return PlayerPrefs.GetInt(Prefix + "SelectedPlayerAnimal", 0); }
            set { PlayerPrefs.SetInt(Prefix + "SelectedPlayerAnimal", value); }
        }

        public static string TutorialsDone
        {
            get { return PlayerPrefs.GetString(Prefix + "TutorialsDone", string.Empty); }
            set { PlayerPrefs.SetString(Prefix + "TutorialsDone", value); }
        }

        /// <summary>
        /// DateTime values are kept as their ticks; unset means DateTime.MinValue.
        /// </summary>
        static DateTime GetDateTime(string name)
        {
            return new DateTime(long.Parse(PlayerPrefs.GetString(Prefix + name, "0"), CultureInfo.InvariantCulture));
        }

        static void SetDateTime(string name, DateTime value)
        {
            PlayerPrefs.SetString(Prefix + name, value.Ticks.ToString(CultureInfo.InvariantCulture));
        }
    }
}
