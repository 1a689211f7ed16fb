/*
 * Drives the main menu scene with text commands passed to Type (scene, wait, click, swipe) and
 * checks the level map, tab switching, the turning menu animal, the loading overlay, the language
 * and quality settings and the power-up picks. Each test sets CloudVariables.LevelReached and then
 * loads the menu through Menu, because the map reads that value when the scene starts. Find, Label
 * and ColourOf look objects up by name among all loaded GameObjects, so each name used must be
 * unique in the scene. A restart is imitated by saving and reloading PlayerPrefs and calling
 * Runtime.Reset before loading the menu again.
 */
using System.Linq;
using CloudOnce;
using MiveRix;
using SmartLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using _WildCity;
using Xunit;

namespace Tests
{
    public class MainMenuTests : GameTest
    {
        /// <summary>
        /// First throws when no loaded object has the name, so a missing object fails at the lookup
        /// instead of yielding null.
        /// </summary>
        static GameObject Find(string name)
        {
            return Object.FindObjectsOfType<GameObject>().First(g => g.name == name);
        }

        static string Label(string name)
        {
            // Reads the first Text under the object, which for the buttons used here is their
            // caption.
            return Find(name).GetComponentInChildren<Text>().text;
        }

        static Color ColourOf(string name)
        {
            // Only the button's normal colour is compared; ItemSelectionMenu uses it to mark a
            // power-up as picked or not.
            return Find(name).GetComponent<Button>().colors.normalColor;
        }

        static void Menu(int levelReached)
        {
            // Set before the scene loads, and the one-second wait lets the menu finish building
            // before any lookup.
            CloudVariables.LevelReached = levelReached;
            Type("scene menu");
            Type("wait 1");
        }

        [Fact]
        public void J9_LevelMapShowsLevelsChestsAndTheNextLevel_ClickPicksALevel()
        {
            Menu(9);
            var buttons = Object.FindObjectsOfType<LevelSelectionButton>();
            Assert.Equal(16, buttons.Length);
            // Button names are one-based and level numbers zero-based: with LevelReached 9 the
            // next level is number 10, which Level11 shows as "11" and which is also the
            // highlighted button.
            Assert.Equal("11", Find("Level11").GetComponent<LevelSelectionButton>()._LevelNumberText.text);
            Assert.Equal(Find("Level11"), LevelSelectionButton.HighlightedButton.gameObject);
            // The level after the highlighted one stays locked.
            Assert.False(Find("Level12").GetComponent<Button>().interactable);
            Assert.Equal(new[] { "Level7", "Level10", "Level15" }, buttons.Where(b => b.transform.Find("Chest").gameObject.activeSelf).Select(b => b.name).ToArray());

            Type("click Level4");
            // Clicking Level4 selects level number 3, again one below the button's name, and takes
            // the highlight off Level11.
            Assert.Equal(3, LevelSelectionMenu.LevelNumber);
            Assert.Equal(Find("Level4"), LevelSelectionButton.HighlightedButton.gameObject);
            Assert.False(Find("Level11").transform.Find("HighlightRight").gameObject.activeSelf);

            // A redrawn background takes its decoration back from the pool.
            var chunk = Object.FindObjectsOfType<LevelSelectionBackgroundChunk>()[0];
            // Keeps the first decoration child so the same Transform can be expected back at index
            // 0 after UpdateDisplay, rather than a newly made one.
            var piece = chunk.transform.GetChild(0);
            chunk.UpdateDisplay();
            Type("wait 0.1");
            Assert.Same(piece, chunk.transform.GetChild(0));
        }

        [Fact]
        public void LevelButtonShowsLengthByDifficultyAndChestsByAreaBoxRowsInCycles()
        {
            // LevelNumber is set directly on the first button below, so the level reached plays no
            // part here.
            Menu(-1);
            var button = Find("Level1").GetComponent<LevelSelectionButton>();
            var chest = button.transform.Find("Chest").gameObject;
            var settings = ScriptableSingleton<DifficultySettings>.Instance;

            button.LevelNumber = 5;
            Assert.False(chest.activeSelf);
            // From no chest to a chest: the hidden chest's image is still found.
            button.LevelNumber = 6;
            Assert.True(chest.activeSelf);
            // Level 106 is expected to get a chest like level 6, and 107 none like 5, so the chest
            // pattern comes round again in later levels.
            button.LevelNumber = 106;
            Assert.True(chest.activeSelf);
            button.LevelNumber = 107;
            Assert.False(chest.activeSelf);

            // Half of MaxDifficultyInLevel gives the rounded mean of the easy and hard lengths,
            // e.g. 20 and 30 would show "25"; twice the maximum still shows the hard length, so
            // the length stops growing there.
            button.LevelNumber = settings.MaxDifficultyInLevel / 2;
            Assert.Equal(Mathf.RoundToInt((settings.EasyLevelLength + settings.HardLevelLength) / 2f).ToString(), button._LevelLengthText.text);
            button.LevelNumber = settings.MaxDifficultyInLevel * 2;
            Assert.Equal(settings.HardLevelLength.ToString(), button._LevelLengthText.text);
            // Computing a length through LevelNumber must leave DifficultyManager's editor
            // override unset.
            Assert.Null(DifficultyManager.DifficultyFactorEditorOverride);
        }

        [Fact]
        public void J10_TabsSlideAndTheSelectedAnimalTurns()
        {
            Menu(-1);
            int switchedTo = -1;
            // The handler records the index SwitchToTab reports; the settings tab reports 4.
            Singleton<MainMenuController>.Instance.SwitchToTab += i => switchedTo = i;
            var play = Find("Play").transform;
            var animal = Find("MenuAnimal").transform;
            var turned = animal.localRotation;

            Type("click SettingsTab");
            var settings = Find("Settings");
            Assert.Equal(4, switchedTo);
            // Right after the click the Play tab is part-way through its slide to the left,
            // neither at rest nor fully off.
            Assert.InRange(play.localPosition.x, -1079f, -1f);
            Type("wait 0.5");
            // Half a second later the slide is over: the old tab is deactivated and the new one
            // rests at x 0.
            Assert.False(play.gameObject.activeSelf);
            Assert.Equal(0f, settings.transform.localPosition.x);
            // Switching tabs also turns the menu animal, and its Tiger model instance must have a
            // material.
            Assert.NotEqual(turned, animal.localRotation);
            Assert.NotNull(animal.Find("TigerModel(Clone)").GetComponentInChildren<SkinnedMeshRenderer>().material);

            Type("click PlayTab");
            Type("wait 0.5");
            Assert.True(play.gameObject.activeSelf);
            Assert.False(settings.activeSelf);

            // A drag turns the model its own way; the automatic spin (50 degrees a second) resumes a second later.
            var y = animal.eulerAngles.y;
            // A left swipe turns the animal backwards by 30 to 90 degrees, a right swipe forwards
            // by the same range.
            Type("swipe left");
            Assert.InRange(Mathf.DeltaAngle(y, animal.eulerAngles.y), -90f, -30f);
            Type("wait 1");
            y = animal.eulerAngles.y;
            Type("swipe right");
            Assert.InRange(Mathf.DeltaAngle(y, animal.eulerAngles.y), 30f, 90f);
            Type("wait 1");
            y = animal.eulerAngles.y;
            // With the spin resumed, 0.2 s at 50 degrees a second turns the model 10 degrees, with
            // 0.1 of slack for frame timing.
            Type("wait 0.2");
            Assert.InRange(Mathf.DeltaAngle(y, animal.eulerAngles.y), 9.9f, 10.1f);
        }

        [Fact]
        public void J10_RunButtonLoadsTheGameBehindTheLoadingOverlay()
        {
            Menu(-1);
            Type("wait 2");
            Type("click RunButton");
            Type("wait 1");
            // One second after the click the spinner shows while the game loads; 1.5 s later the
            // active scene is "game", and two seconds after that the spinner is hidden again.
            Assert.True(Find("LoadingManager").transform.Find("Spinner/spinner").gameObject.activeSelf);
            Type("wait 1.5");
            Assert.Equal("game", SceneManager.GetActiveScene().name);
            Type("wait 2");
            Assert.False(Find("LoadingManager").transform.Find("Spinner/spinner").gameObject.activeSelf);
        }

        [Fact]
        public void J11_ChosenLanguageChangesTheTextsAndIsKeptOverARestart()
        {
            Menu(-1);
            Type("click SettingsTab");
            Type("click LanguageButton");
            var languages = Find("Languages");
            // The language list offers exactly English and Deutsch, in that order.
            Assert.Equal(new[] { "English", "Deutsch" }, languages.GetComponentsInChildren<Toggle>().Select(t => t.GetComponentInChildren<Text>().text).ToArray());
            Type("click Deutsch");
            // Picking Deutsch relabels the settings at once and closes the list.
            Assert.Equal("Qualität: Hoch", Label("QualityButton"));
            Assert.False(languages.activeInHierarchy);
            // A key no language file has shows as the key.
            Assert.Equal("Menu.Label.Missing", LanguageManager.Instance.GetTextValue("Menu.Label.Missing"));

            // After the imitated restart the German label shows the choice was read back from
            // PlayerPrefs.
            PlayerPrefs.Save();
            PlayerPrefs.Reload();
            Runtime.Reset();
            Menu(-1);
            Type("click SettingsTab");
            Assert.Equal("Qualität: Hoch", Label("QualityButton"));
        }

        [Fact]
        public void J12_QualityButtonCyclesLowMediumHigh()
        {
            Menu(-1);
            Type("click SettingsTab");
            // The setting starts at High and each click steps High to Low to Medium and back to
            // High.
            Assert.Equal("Quality: High", Label("QualityButton"));
            Type("click QualityButton");
            Assert.Equal("Quality: Low", Label("QualityButton"));
            // A restart hands the saved level to the engine before any click.
            PlayerPrefs.Save();
            PlayerPrefs.Reload();
            Runtime.Reset();
            // Forcing the engine to High before the menu loads means only the saved Low can bring
            // it back down in the next assert.
            QualitySettings.SetQualityLevel((int) QualityManager.QualityLevel.High);
            Menu(-1);
            Assert.Equal((int) QualityManager.QualityLevel.Low, QualitySettings.GetQualityLevel());
            Type("click SettingsTab");
            Type("click QualityButton");
            Assert.Equal("Quality: Medium", Label("QualityButton"));
            // Each click applies the new level to QualitySettings as well as to the label.
            Assert.Equal((int) QualityManager.QualityLevel.Medium, QualitySettings.GetQualityLevel());
            Type("click QualityButton");
            Assert.Equal("Quality: High", Label("QualityButton"));
        }

        [Fact]
        public void J13_AtMostTwoPowerupsStaySelected_ANewPickDropsTheOlderOne()
        {
            Menu(-1);
            // The colours are read from the menu so the asserts do not hard-code them.
            var on = Singleton<ItemSelectionMenu>.Instance.EnableColor;
            var off = Singleton<ItemSelectionMenu>.Instance.DisableColor;
            Type("click Dash");
            Type("click Shield");
            Type("click CoinMagnet");
            // With three picks the first one, Dash, is dropped, leaving Shield and CoinMagnet on.
            Assert.Equal(new[] { off, on, on }, new[] { ColourOf("Dash"), ColourOf("Shield"), ColourOf("CoinMagnet") });
            // Shield is now the older pick, so Dash replaces it.
            Type("click Dash");
            Assert.Equal(new[] { on, off, on }, new[] { ColourOf("Dash"), ColourOf("Shield"), ColourOf("CoinMagnet") });
            // Clicking a power-up that is already on turns it off instead of replacing another.
            Type("click CoinMagnet");
            Assert.Equal(off, ColourOf("CoinMagnet"));
        }
    }
}
