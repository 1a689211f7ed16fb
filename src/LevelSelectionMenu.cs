using System;
using AdvancedInspector;
using CloudOnce;
using MiveRix;
using UnityEngine;
using UnityEngine.UI;
using _WildCity.Procedual;
using _WildCity.Procedual.GraphicsSections;

/// <summary>
/// The level map: one button per level, alternating right and left, each over a background and a
/// street chunk, from level 0 up to a few locked levels past the first unwon one.
/// </summary>
public class LevelSelectionMenu : Singleton<LevelSelectionMenu>
{
    public enum HorizontalOrientation
    {
        Left,
        Right
    }

    [Serializable]
    public class BiomeTransition
    {
        public RectTransform streetPiecePrefab;
    }

    [Serializable]
    public class BiomeTransitionMap : UDictionary<BiomeType, BiomeTransition> { }

    /// <summary>
    /// The map pieces of one biome; biomeTransitions is keyed by the biome of the next level.
    /// </summary>
    [Serializable]
    public class EnvironmentSettingParts
    {
        public RectTransform[] decorationPrefabs;
        public BiomeTransitionMap biomeTransitions = new BiomeTransitionMap();

        public BiomeTransition GetBiomeTransition(BiomeType nextBiome)
        {
            return biomeTransitions[nextBiome];
        }
    }

    [Serializable]
    public class EnvironmentSettingPartsMap : UDictionary<BiomeType, EnvironmentSettingParts> { }

    public EnvironmentSettingPartsMap settingPartsMap = new EnvironmentSettingPartsMap();

    [SerializeField] private ScrollRect _scrollRect;
    [SerializeField] private LevelSelectionButton _buttonPrefab;
    [SerializeField] private LevelSelectionBackgroundChunk _backgroundChunkPrefab;
    [SerializeField] private LevelSelectionStreetChunk _streetChunkPrefab;
    [SerializeField] private float _levelHeight = 300f;
    [SerializeField] private float _buttonOffsetX = 200f;
    [SerializeField] private int _lockedLevelsShown = 5;
    [SerializeField] private int _scrollOffset = -450;
    [SerializeField] private float _wonLevelAppearDuration = 1f;

    /// <summary>
    /// The level a run starts with (zero-based).
    /// </summary>
    public static int LevelNumber { get; set; }

    /// <summary>
    /// Set by the game when a level was won; the map shows the next level emphasized and then
    /// clears it and lets the tutorials check again.
    /// </summary>
    public static bool WonLastLevel { get; set; }

    /// <summary>
    /// The biome a level shows on the map: of the biomes the level uses, the one with the highest
    /// BiomeType value.
    /// </summary>
    public static BiomeType GetBiomeType(int level)
    {
        var flags = ScriptableSingleton<BiomeGenerator>.Instance.GetBiomeFlagsForLevel(level);
        var biomes = (BiomeType[]) Enum.GetValues(typeof(BiomeType));
        for (int i = biomes.Length - 1; i > 0; i--)
        {
            if ((flags & (BiomeTypeFlags) (1 << (int) biomes[i])) != 0)
                return biomes[i];
        }
        return biomes[0];
    }

    private void Start()
    {
        this.DelayUntil(() => PlayerInventory.HasLoaded, Build);
    }

    private void Build()
    {
        // LevelReached is the last won level (-1 for none), so the level after it is the one to play.
        int firstOpenLevel = CloudVariables.LevelReached + 1;
        int levelCount = Mathf.Max(firstOpenLevel, LevelNumber) + _lockedLevelsShown + 1;
        LevelSelectionButton highlighted = null;

        for (int level = 0; level < levelCount; level++)
        {
            var orientation = level % 2 == 0 ? HorizontalOrientation.Right : HorizontalOrientation.Left;
            var position = new Vector2(0, level * _levelHeight);

            var background = Instantiate(_backgroundChunkPrefab);
            PlaceOnMap(background.RectTransform, position);
            background.LevelNumber = level;
            background.HorizontalOrientation = orientation;
            background.UpdateDisplay();

            var street = Instantiate(_streetChunkPrefab);
            PlaceOnMap(street.RectTransform, position);
            street.LevelNumber = level;
            street.HorizontalOrientation = orientation;
            street.UpdateDisplay();

            var button = Instantiate(_buttonPrefab);
            button.name = "Level" + (level + 1);
            float x = orientation == HorizontalOrientation.Right ? _buttonOffsetX : -_buttonOffsetX;
            PlaceOnMap(button.RectTransfrom, new Vector2(x, position.y));
            button.SetPosition(orientation);
            button.LevelNumber = level;
            button.ClearFriends();
            if (level < firstOpenLevel)
            {
                button.Enable();
            }
            else if (level == firstOpenLevel)
            {
                button.Enable();
                button.SetProgress(0f);
            }
            else
            {
                button.Disable();
            }

            if (level == LevelNumber)
                highlighted = button;
        }

        if (highlighted != null)
        {
            highlighted.SetHighlight(true, WonLastLevel);
            UnityUtils.ForceScrollTo(_scrollRect, highlighted.transform, _scrollOffset);
        }

        if (WonLastLevel)
        {
            // The tutorial check skipped everything right after the win; it runs again once the
            // next level has appeared.
            this.DelayExec(_wonLevelAppearDuration, () =>
            {
                WonLastLevel = false;
                Singleton<TutorialManager>.Instance.CheckTutorialProgress();
            });
        }
    }

    private void PlaceOnMap(RectTransform rectTransform, Vector2 position)
    {
        rectTransform.SetParent(_scrollRect.content);
        rectTransform.localScale = Vector3.one;
        rectTransform.anchoredPosition = position;
    }
}
