/*
 * Places collectible coins, diamonds and boxes on a generated level, and scatters bonus coins
 * around a point while the level is being played. SpawnCoins filters the section map into two
 * candidate lists, works out an amount for each type from level length and level number, and
 * passes each amount to SpawnObjects. SpawnObjects picks random free, walkable tiles and registers
 * each new element with the gameplay layout and with that tile's collision list. SpawnCoin instead
 * gathers free street tiles a few logical steps ahead of a world position and adds coins, with at
 * most one diamond, through MapManager. Prefabs, sounds and box settings are exposed through
 * read-only properties.
 */
using System.Collections.Generic;
using _WildCity;
using _WildCity.Map;
using _WildCity.Procedual;
using _WildCity.Procedual.Sections;
using ProceduralToolkit;
using MiveRix;
using Unitilities.Tuples;
using UnityEngine;

public class CoinSpawner : Singleton<CoinSpawner>
{
    /// <summary>
    /// Per-difficulty ranges for how many bananas and coins a box holds; the easy and hard
    /// instances are only exposed through properties here.
    /// </summary>
    [System.Serializable]
    public class BoxSettings
    {
        [AdvancedInspector.RangeValue(0, 10)] public AdvancedInspector.RangeInt BananaAmount = new AdvancedInspector.RangeInt(0, 3);
        [AdvancedInspector.RangeValue(0, 10)] public AdvancedInspector.RangeInt CoinAmount = new AdvancedInspector.RangeInt(2, 5);
    }

    /// <summary>
    /// Particle prefabs and jump tuning for box effects; this class only stores them and exposes
    /// them.
    /// </summary>
    [System.Serializable]
    public class BoxSpawningSettings
    {
        public ParticleSystem BoxDestroyParticlePrefab;
        public ParticleSystem BananaFlyParticlePrefab;
        public ParticleSystem CoinFlyParticlePrefab;
        public float JumpHeight = 1.0f;
        public int NumJumps = 1;
        public float Duration = 0.5f;
        public AnimationCurve EasingCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
    }

    [SerializeField] private GameObject _coinPrefab;
    [SerializeField] private AudioClip _coinCollectSound;
    [SerializeField] private GameObject _diamondPrefab;
    [SerializeField] private AudioClip _diamondCollectSound;
    [SerializeField] private GameObject _boxPrefab;
    [SerializeField] private AudioClip _boxCollectSound;
    [SerializeField] private GameObject _bananaPrefab;
    [SerializeField] private BoxSettings _easyBoxSettings;
    [SerializeField] private BoxSettings _hardBoxSettings;
    [SerializeField] private BoxSpawningSettings _boxSpawnSettings;
    /// <summary>
    /// Boxes per unit of level length, rounded; at 0.01 a level of length 500 gets 5 boxes.
    /// </summary>
    [SerializeField] private float _boxSpawnLevelLengthFactor = 0.01f;
    [SerializeField] private AnimationCurve _boxBananaDifficultyCurve = new AnimationCurve(new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1));
    /// <summary>
    /// Levels below this number get no diamonds from SpawnCoins.
    /// </summary>
    [SerializeField] private int _diamondStartLevel = 6;
    /// <summary>
    /// Levels below this number get no boxes from SpawnCoins.
    /// </summary>
    [SerializeField] private int _coinBoxStartLevel = 3;

    public GameObject CoinPrefab
    {
        get { return _coinPrefab; }
    }

    public BoxSettings EasyBoxSettings
    {
        get { return _easyBoxSettings; }
    }

    public BoxSettings HardBoxSettings
    {
        get { return _hardBoxSettings; }
    }

    public BoxSpawningSettings BoxSpawnSettings
    {
        get { return _boxSpawnSettings; }
    }

    public AnimationCurve BoxBananaDifficultyCurve
    {
        get { return _boxBananaDifficultyCurve; }
    }

    public AudioClip CoinCollectSound
    {
        get { return _coinCollectSound; }
    }

    public GameObject DiamondPrefab
    {
        get { return _diamondPrefab; }
    }

    public AudioClip DiamondCollectSound
    {
        get { return _diamondCollectSound; }
    }

    /// <summary>
    /// Builds availableSections, which holds every non-start, non-end section with at least one
    /// free player-path tile, and availableSectionsBlockerFill, the BlockerFillSection subset that
    /// also stays clear of the level end and of the next curve. Coins and diamonds draw from the
    /// first list and boxes from the second.
    /// </summary>
    public void SpawnCoins(GameplayLayout gameplayLayout, SectionMap map, int levelLength)
    {
        var availableSections = new List<Section>();
        var availableSectionsBlockerFill = new List<Section>();

        for (var i = 0; i < map.Sections.Count; i++)
        {
            var section = map.Sections[i];

            if (section is EndSection || section is StartSection)
            {
                continue;
            }

            var availablePoints = section.GetFreePlayerPath();

            if (availablePoints.Count == 0)
            {
                continue;
            }

            availableSections.Add(section);

            // Only blocker-fill sections can hold boxes; every other section stops here, after it
            // has already been added to the general list.
            if (!(section is BlockerFillSection))
            {
                continue;
            }

            // Skips sections ending within 15 logical units of DifficultyManager.LevelLength; with
            // LevelLength 300, a section starting at 280 with length 10 ends at 290, which is at
            // least 285, so it is skipped.
            if (section.LogicalStartPosition + section.Length >= DifficultyManager.LevelLength - 15)
            {
                continue;
            }
            
            var currentCurve = MapManager.Instance.CurveMap.GetCurveForLogicalPosition(section.LogicalStartPosition);
            var nextCurve = MapManager.Instance.CurveMap.GetNextCurve(currentCurve);

            // A section that ends fewer than 10 logical units before the next curve starts is left
            // out; when there is no next curve, this gap check does not apply.
            if (nextCurve != null)
            {
                if (nextCurve.LogicalStartPosition - (section.LogicalStartPosition + section.Length) < 10)
                {
                    continue;
                }
            }

            availableSectionsBlockerFill.Add(section);
        }

        // Only logs; spawning goes on with whatever sections were found.
        if (availableSections.Count < 10)
        {
            Debug.LogError("Not enough available sections - wtf!");
        }
        
        // One coin per five units of level length, so length 123 gives round(24.6) = 25; level
        // numbers below 1 get none. ScoreManager receives this requested count, not the number
        // actually placed.
        var coinAmount = Mathf.RoundToInt(levelLength * 0.2f);
        if (MapManager.Instance.Parameters.LevelNumber < 1)
        {
            coinAmount = 0;
        }
        
        ScoreManager.Instance.SetMaxCoins(coinAmount);
        SpawnObjects<MapElementCoin>(gameplayLayout, map, coinAmount, _coinPrefab, _coinCollectSound,
            SpawnType.Coins, availableSections);

        // floor((length - 50) * 0.02) clamped to 0..100, plus one from _diamondStartLevel onward;
        // length 300 gives 5, then 6. Lengths under 100 give 0 before that extra one.
        var diamondAmount =
            Mathf.Clamp(Mathf.FloorToInt(((levelLength - 50)) * 0.02f), 0, 100);

        if (MapManager.Instance.Parameters.LevelNumber >= _diamondStartLevel)
        {
            diamondAmount++;
        }
        else
        {
            diamondAmount = 0;
        }
        
        SpawnObjects<MapElementDiamond>(gameplayLayout, map, diamondAmount, _diamondPrefab, _diamondCollectSound,
            SpawnType.Diamonds, availableSections);

        var boxAmount = Mathf.RoundToInt(levelLength * _boxSpawnLevelLengthFactor);
        
        if (MapManager.Instance.Parameters.LevelNumber < _coinBoxStartLevel)
        {
            boxAmount = 0;
        }
        
        // The callback gives each box the banana prefab and coin sound before SpawnObjects adds it
        // to the layout.
        SpawnObjects<MapElementBox>(gameplayLayout, map, boxAmount, _boxPrefab,
            _boxCollectSound, SpawnType.Boxes, availableSectionsBlockerFill, o =>
            {
                o.SetBananaPrefab(_bananaPrefab);
                o.SetCoinCollectSound(_coinCollectSound);
            }, true);
    }

    /// <summary>
    /// Default amount is Random.Range(2, 5), so 2 to 4 because the integer upper bound is
    /// exclusive; any overwriteAmount of 0 or more replaces it, and 0 returns before the sound
    /// plays.
    /// </summary>
    public void SpawnCoin(Vector3 transformWhere, int overwriteAmount = -1)
    {
        var amount = Random.Range(2, 5);

        if (overwriteAmount >= 0)
        {
            amount = overwriteAmount;
        }

        if (amount <= 0)
        {
            return;
        }

        var tries = 0; 

        var pos = MapManager.GetMapPos(transformWhere);
        var logicalPos = MapManager.Instance.CurveMap.GetLogicalPositionForStreetWorlPos(pos);
        var availablePoints = new List<Tuple<Point, SectionDirection>>();
        var spawnr = CoinSpawner.Instance;
        var plr = Player.Instance;
        
        MiveRix.Singleton<AudioManager>.Instance.PlayEffect(spawnr.CoinCollectSound);
        
        // Always scans rows logicalPos+2 to +4, keeps scanning while no point has been found, and
        // stops at logicalPos+14 at the latest; for logicalPos 40 that is rows 42 to 44, then up
        // to 54.
        for (var i = logicalPos + 2; i < logicalPos + 5 || availablePoints.Count == 0; i++)
        {
            if (i >= (logicalPos + 15))
            {
                break;
            }

            var section = MapManager.Instance.SectionMap.GetSectionForLogicalPosition(i);

            if (section != null)
            {
                // Columns run from -width/2 to width/2 - 1; for width 5, integer division gives
                // -2..1.
                for (var j = -section.StreetWidth / 2; j < section.StreetWidth / 2; j++)
                {
                    var localPosInSection = i - section.LogicalStartPosition;
                    var localPoint = new Point(j, localPosInSection);
                    var globalPoint = section.GetWorldPosition(localPoint);
                    var playerPoint = new Point(plr.EndJump);

                    // Leaves out occupied tiles and the tile where the player's jump ends.
                    if (MapManager.Instance.IsFree(globalPoint) && globalPoint != playerPoint)
                    {
                        availablePoints.Add(new Tuple<Point, SectionDirection>(globalPoint, section.SectionDirection));
                    }
                }
            }
        }
        
        Debug.Log ("PowerupKill, coin amount we want to spawn: " + amount + " - available points count: " +
                        availablePoints.Count);
        
        var spawnedFirstCoin = false;
        
        // tries is reset each pass and not increased here, so the loop ends when amount reaches 0
        // or the points run out.
        while (amount > 0 && tries < 100 && availablePoints.Count > 0)
        {
            var coinPoint = availablePoints.GetRandom();
            
            amount--;
            tries = 0;
            
            // Until a diamond appears, each pick has a 10% chance of becoming one; after that,
            // every pick is a coin, so at most one diamond spawns.
            if(spawnedFirstCoin || UnityEngine.Random.value <= 0.9f)
            {
                var coin = new MapElementCoin();
                coin.SetPrefab(spawnr.CoinPrefab, spawnr.CoinCollectSound, coinPoint.second);
                coin.AnimateFrom(pos);
                MapManager.Instance.AddElement(coin, coinPoint.first, CurveMap.Instance.GetLogicalPositionForStreetWorlPos(coinPoint.first));
                MapManager.Instance.CollisionManualEnter(coin, coinPoint.first);    
            }
            else
            {
                spawnedFirstCoin = true;
                
                var diamond = new MapElementDiamond();
                diamond.SetPrefab(spawnr.DiamondPrefab, spawnr.DiamondCollectSound, coinPoint.second);
                diamond.AnimateFrom(pos);
                MapManager.Instance.AddElement(diamond, coinPoint.first, CurveMap.Instance.GetLogicalPositionForStreetWorlPos(coinPoint.first));
                MapManager.Instance.CollisionManualEnter(diamond, coinPoint.first);
            }

            // Removing the used point stops two collectibles from landing on one tile.
            availablePoints.Remove(coinPoint);
        }
    }

    /// <summary>
    /// Chooses the box spacing rule and the log text in SpawnObjects.
    /// </summary>
    private enum SpawnType
    {
        Coins,
        Diamonds,
        Boxes,
    }

    /// <summary>
    /// Each attempt picks a random section and a random free player-path tile in it. The tile is
    /// accepted only if the layout has an element there whose top-most element is walkable and that
    /// has no collision objects and no modifiers. An accepted T gets the prefab, the sound and the
    /// curve's direction, then the optional callback, and is then added to the layout and entered
    /// into the tile's collision list. Each failure adds one to tries and each success resets it,
    /// so the loop gives up after 100 failures in a row.
    /// </summary>
    private void SpawnObjects<T>(GameplayLayout gameplayLayout, SectionMap map, int amount, GameObject prefab,
        AudioClip collectionSound, SpawnType type, List<Section> availableSections, System.Action<T> onObjectSpawned = null, bool onlyBlockerFill = false) where T : MapElement, ICollisionObject, IPrefabSpawnable, new()
    {
        Debug.Log("Spawning " + type + ", Amount: " + amount);
        var spawnedAmount = 0;
        var tries = 0;
        var lastLogicalPoint = int.MinValue;
        
        while (spawnedAmount < amount && tries < 100 && availableSections.Count > 0)
        {
            var section = availableSections.GetRandom();

            if (section is EndSection)
            {
                // We only want to spawn coins until end!
                tries += 1;
                continue;
            }
            
            var availablePoints = section.GetFreePlayerPath();
            var point = availablePoints.GetRandom();
            var worldPoint = section.GetWorldPosition(point);
            var logicalPoint = MapManager.Instance.CurveMap.GetLogicalPositionForStreetWorlPos(worldPoint);

            // A box must be more than 25 logical units from the previous one; a box at 100 rules
            // out 75 through 125.
            if (type == SpawnType.Boxes)
            {
                if (Mathf.Abs(logicalPoint - lastLogicalPoint) <= 25)
                {
                    // We try another point if he box spawns right past his last brother
                    tries += 1;
                    continue;
                }
            }

            // Set before the tile checks, so a tile rejected below still becomes the reference for
            // the next box's spacing.
            lastLogicalPoint = logicalPoint;
            
            var curve = MapManager.Instance.CurveMap.GetCurveForLogicalPosition(logicalPoint);
            var mapElement = gameplayLayout.GetElementAt(worldPoint);

            if (mapElement != null)
            {
                if (mapElement.TopMost.IsWalkable && mapElement.CollisionObjectsOnMe.Count == 0 &&
                    mapElement.ModifierCount == 0)
                {
                    var coin = new T();
                    coin.SetPrefab(prefab, collectionSound, curve.Direction);

                    if (onObjectSpawned != null)
                    {
                        onObjectSpawned(coin);
                    }

                    // The logical position passed in is the section start plus the tile's Y, not
                    // the curve-mapped logicalPoint.
                    gameplayLayout.AddElement(coin, worldPoint, section.LogicalStartPosition + point.Y);

                    mapElement.CollisionObjectEnter(coin);
                    spawnedAmount++;
                    tries = 0;
                }
                else
                {
                    // We try again since the coins/boxes/whatever were to close
                    tries += 1;
                }
            }
            else
            {
                tries += 1;
            }
        }

        if (tries >= 100)
        {
            Debug.LogWarning("Could not find enough free walkable tiles for " + type + ", could only spawn " +
                             spawnedAmount + "/" + amount + "!");
        }
    }
}
