using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>A fresh start of the app for each test: no objects, empty saved state in a temp folder.</summary>
    public abstract class GameTest : IDisposable
    {
        protected GameTest()
        {
            Environment.SetEnvironmentVariable("UNITY_PREFS_DIR", Path.Combine(Path.GetTempPath(), "unity-host-tests-" + Guid.NewGuid().ToString("N")));
            PlayerPrefs.Reload();
            Runtime.Reset();
            // A new run of the app starts with the game's statics fresh.
            typeof(PlayerInventory).TypeInitializer.Invoke(null, null);
            PlayerInventory.ClearEvents();
            typeof(PlayerInventory).GetProperty("HasLoaded").SetValue(null, false);
            Runtime.SceneBuilder = Host.Scenes.Build;
        }

        /// <summary>Types a line into the host and returns what it printed.</summary>
        protected static string Type(string line) { return Host.Program.Run(line.Split(' ')); }

        public void Dispose()
        {
            if (Directory.Exists(PlayerPrefs.Folder)) Directory.Delete(PlayerPrefs.Folder, true);
        }
    }
}
