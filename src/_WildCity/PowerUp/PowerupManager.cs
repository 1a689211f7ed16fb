/*
 * Plans, places and runs the powerups of a level. Initialize builds a PowerupMap that spaces the
 * planned powerups along the level. RegisterPowerupSpawn records each chosen position, and may add
 * a follow-up section or swap in another type. SpawnPowerups then puts the tutorial powerup and
 * every registered one into the gameplay layout. LaunchPowerUp keeps at most one powerup active
 * and Update ticks it each frame. Its finish callback clears it and starts any powerup that was
 * waiting behind a Dash.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _WildCity.Data;
using _WildCity.Map;
using _WildCity.Procedual;
using AdvancedInspector;
using DG.Tweening;
using Google2u;
using ProceduralToolkit;
using MiveRix;
using Unitilities.Tuples;
using UnityEngine;
using AnimationCurve = UnityEngine.AnimationCurve;

namespace _WildCity.PowerUp
{
    using Unitilities.Tuples;
    public class PowerupManager : Singleton<PowerupManager>
    {
        public event Action PowerupUsed;

        /// <summary>
        /// Margins at the start and end of the level that PowerupMap keeps free of planned
        /// powerups.
        /// </summary>
        [SerializeField] private int _distanceToStart = 15;
        [SerializeField] private int _distanceToEnd = 20; 
        
        [SerializeField] private PowerupType _debugPowerup;
        /// <summary>
        /// The time of its last key is the length of the blink that ends each powerup, and it also
        /// serves as that blink's ease.
        /// </summary>
        [SerializeField] private AnimationCurve _blinkCurve;
        [SerializeField] private Material _powerupMaterial;

        [SerializeField] private bool _useDebugPowerup;
        [SerializeField] private bool _overrideItemAmount = false;
        [Inspect("DoCustomItemAmount")]
        [SerializeField] private int _customItemAmount;
        
        [SerializeField] public bool OverrideItemLevel = false;
        [Inspect("DoCustomItemLevel")]
        [SerializeField] public int CustomItemLevel;
        
        private bool _powerupsUsed;
        public PowerupMap CurrentPowerupMap;
        private Sequence _materialTween;
        private int _powerupsUsedThisSession = 0;

        public PowerupBase ActivePowerup { get; private set; }

	    public int SpawnedPowerupsAmount { get; private set; }

        /// <summary>
        /// Loads the asset from Resources on every call. Any type without a case returns null.
        /// </summary>
        public static PowerupBase GetPowerupFromEnum(PowerupType type) {
            switch (type) {
                case PowerupType.SlowMotion:
                    return Resources.Load<PowerupBase>("Powerup/SlowMotionPowerup");
                case PowerupType.CoinMagnet:
                	return Resources.Load<PowerupBase>("Powerup/CoinMagnetPowerup");
                case PowerupType.RescueRing:
                	return Resources.Load<PowerupBase>("Powerup/RescueRingPowerup");
                case PowerupType.BirdCall:
                	return Resources.Load<PowerupBase>("Powerup/BirdCallPowerup");
                case PowerupType.Shield:
                	return Resources.Load<PowerupBase>("Powerup/ShieldPowerup");
                case PowerupType.Dash:
                	return Resources.Load<PowerupBase>("Powerup/DashPowerup");
                case PowerupType.Invincibility:
                	return Resources.Load<PowerupBase>("Powerup/InvincibilityPowerup");
                case PowerupType.PowerShot:
                    return Resources.Load<PowerupBase>("Powerup/PowerShotPowerup");
                case PowerupType.HordeCall:
                    return Resources.Load<PowerupBase>("Powerup/HordeCallPowerup");
            }
            return null;
        }
        
	    /// <summary>
	    /// SpawnedPowerupsAmount still counts a tutorial powerup, but SpawnPowerups places that one
	    /// outside the registry.
	    /// </summary>
	    public bool AllPowerupsPlaced {
		    get { return _registeredPowerups.Count == SpawnedPowerupsAmount; }
	    }

	    public int CustomItemAmount {
		    get { return _customItemAmount; }
	    }

	    public PowerupType DebugPowerup
	    {
		    get { return _debugPowerup; }
	    }

	    public bool OverrideItemAmount
	    {
		    get { return _overrideItemAmount; }
	    }

	    public int PowerupsUsedThisSession {
		    get { return _powerupsUsedThisSession; }
	    }

        public bool UseDebugPowerup
	    {
		    get { return _useDebugPowerup; }
	    }

	    /// <summary>
	    /// Clears the inspector debug toggle when the component starts, so PowerupMap builds made
	    /// afterwards see it as false.
	    /// </summary>
	    private void Start() {
            _useDebugPowerup = false;
        }

        // Update is called once per frame
        void Update() {
            if (ActivePowerup != null) {
                ActivePowerup.DoUpdate();
            }
        }

        /// <summary>
        /// Must run before RegisterPowerupSpawn, SpawnPowerups and GetAfterCurveSectionPowerup,
        /// which use the lists it creates. Dash is added when no unlocked type has an
        /// AfterCurveSection, so the later random pick never draws from an empty list.
        /// </summary>
        public void Initialize(int levelLength) {
            _registeredPowerups = new List<Tuple<Point, PowerupType>>();
            CurrentPowerupMap = new PowerupMap(levelLength, _distanceToStart, _distanceToEnd);
            SpawnedPowerupsAmount = CurrentPowerupMap.SpawnedPowerupAmount;
            _notSpawnedPowerups = new List<PowerupType>();
            
            _afterCurvePowerupTypes = PlayerInventory.UnlockedPowerupTypes().Where(p => {
                return GetPowerupFromEnum(p).SectionsAfterPowerup.Any(s => s is AfterCurveSection);
            }).ToList();

            if (_afterCurvePowerupTypes.Count == 0) {
                _afterCurvePowerupTypes.Add(PowerupType.Dash);   //fallback powerup
            }
        }

        /// <summary>
        /// A running Dash is not replaced. The new type waits in _afterDashPowerup, and a second
        /// request made before the Dash ends overwrites the first. Any other active powerup is
        /// cancelled. The cloud counter grows only once the current time reaches
        /// PowerupBoxAvailable.
        /// </summary>
        public void LaunchPowerUp(PowerupType type) {
            if (ActivePowerup != null) {
                if (ActivePowerup.Type == PowerupType.Dash) { //allow replacing dash powerups 
                    _afterDashPowerup = type;
                    return;
                }
                ActivePowerup.Cancel();
            }
            ActivePowerup = GetPowerupFromEnum(type);
            ActivePowerup.Init(OnPowerupFinished);
            
            MiveRix.Singleton<UI.PowerupUI>.Instance.DoFadeIn(type);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("activatepowerup:" + type, 1f);
            if (DateTime.Now >= CloudOnce.CloudVariables.PowerupBoxAvailable) {
                CloudOnce.CloudVariables.PowerupsUsed++;
            }
            _powerupsUsedThisSession += 1;
            _powerupsUsed = true;
            // The old tween is killed without completing, so it cannot push the multiplier to 1
            // early.
            if (_materialTween != null) {
                _materialTween.Kill(false);
            }
            _powerupMaterial.SetFloat("_colorMultiplier", 0f);
            // The blink is timed to end with the powerup. Example: with 8 s left and the curve's
            // last key at 2 s, the sequence waits 6 s and then eases to 1 over 2 s. If less time
            // is left than the blink lasts, the blink starts at once.
            float animationLength = _blinkCurve[_blinkCurve.length - 1].time;
            float waitTime = Mathf.Max(ActivePowerup.TimeLeft - animationLength, 0f);
            
            _materialTween = DOTween.Sequence();
            _materialTween.AppendInterval(waitTime);
            _materialTween.Append(_powerupMaterial.DOFloat(1f, "_colorMultiplier", animationLength).SetEase(_blinkCurve));
            OnPowerupUsed();
        }

        private List<Tuple<Point, PowerupType>> _registeredPowerups;
        /// <summary>
        /// Everything is placed at once: the active tutorial powerup at (0, 0) first, then the
        /// registered positions in the order they were registered.
        /// </summary>
        public void SpawnPowerups() {
            if (Singleton<TutorialManager>.Instance.PowerupTutorialActive.HasValue) {
                SpawnPowerup(new Point(0, 0), Singleton<TutorialManager>.Instance.PowerupTutorialActive.Value, true);
            }

            for (int i = 0; i < _registeredPowerups.Count; i++) {
                SpawnPowerup(_registeredPowerups[i].first, _registeredPowerups[i].second, true); //if MapGen does not do it
            }
        }

        /// <summary>
        /// The old occupant is read before the powerup is added, and afterwards it is told that the
        /// powerup entered it.
        /// </summary>
        public void SpawnPowerup(Point pos, PowerupType powerupType, bool placeInstantly) {
            MapElement oldElement = MapManager.Instance.GameplayLayout.GetElementAt(pos);
            var elem = new MapElementPowerup(powerupType);
            int curveLevel = MapManager.Instance.CurveMap.GetLogicalPositionForStreetWorlPos(pos);
            MapManager.Instance.GameplayLayout.AddElement(elem, pos, curveLevel, true, true);
            if (oldElement != null) {
                oldElement.CollisionObjectEnter(elem);
            }
            if (!placeInstantly) {
                elem.FlyIn();
            }
        }

        private List<PowerupType> _notSpawnedPowerups;
        /// <summary>
        /// Types without follow-up sections are dropped, as are those whose sections are not
        /// level-compatible. If the section cannot be placed, or the next curve is nearer than
        /// MinDistanceToCurve, a random easy powerup is registered instead, unless the type is
        /// already easy. Without placeCompatibleSectionAfter, the type is registered unchanged.
        /// </summary>
        public void RegisterPowerupSpawn(Point point, PowerupType nextPowerup, bool placeCompatibleSectionAfter) {
            PowerupBase powerup = GetPowerupFromEnum(nextPowerup); 
            if (powerup.SectionsAfterPowerup.Count == 0) {
                return;
            }
            if (placeCompatibleSectionAfter) {
                var presentSections = SectionAtlas.GetLevelCompatibleSections(powerup.SectionsAfterPowerup);
                
                if (presentSections.Count == 0) {
                    return;
                }
                bool couldBePlaced;
                Section section = SectionAtlas.GetPlacableSectionFromList(presentSections, out couldBePlaced);
                if (powerup.MinDistanceToCurve > SectionMap.ContinuousParameters.DistanceToNextCurve) {
                    couldBePlaced = false;
                }
                if (couldBePlaced) {
                    SectionMapGenerator.SpawnNext(UnityEngine.Object.Instantiate(section));
				    
                }
                else  {
                    if (!CurrentPowerupMap.EasyPowerupsToUse.Contains(nextPowerup)) {
                        Debug.LogWarning(string.Format("could not place powerup {0}, placing fallback one", nextPowerup));
                        nextPowerup = RandomE.GetRandom(CurrentPowerupMap.EasyPowerupsToUse);
                    }
                }
	        }
            _registeredPowerups.Add(new Tuple<Point, PowerupType>(point, nextPowerup));
        }

        private List<PowerupType> _afterCurvePowerupTypes;
        /// <summary>
        /// Any type without an after-curve section is recorded in _notSpawnedPowerups and replaced
        /// by a random type that has one.
        /// </summary>
        public PowerupType GetAfterCurveSectionPowerup(PowerupType wantedPowerup) {
            if (_afterCurvePowerupTypes.Contains(wantedPowerup)) {
                return wantedPowerup;
            }
            _notSpawnedPowerups.Add(wantedPowerup);
            return RandomE.GetRandom(_afterCurvePowerupTypes);
        }

        /// <summary>
        /// These act as the conditions named by the Inspect attributes on CustomItemLevel and
        /// _customItemAmount.
        /// </summary>
        public bool DoCustomItemLevel() {
            return OverrideItemLevel;
        }

        public bool DoCustomItemAmount() {
            return OverrideItemAmount;
        }

        protected virtual void OnPowerupUsed() {
            // Copying the delegate to a local means an unsubscribe between the check and the call
            // cannot leave it null.
            var handler = PowerupUsed;
            if (handler != null) {
                handler();
            }
        }

        /// <summary>
        /// ActivePowerup must be cleared before the queued launch. Otherwise LaunchPowerUp would
        /// still see the finished Dash and only queue the type again, and the next line would then
        /// lose it.
        /// </summary>
        private void OnPowerupFinished() {
            ActivePowerup = null;
            MiveRix.Singleton<UI.PowerupUI>.Instance.DoFadeOut();
	        List<int> rewardLevels = GSPowerupSystemConfig.Instance.GetRow(GSPowerupSystemConfig.rowIds.NextPowerup)._PerLevel;
            
            _powerupMaterial.SetFloat("_colorMultiplier", 0f);
            if (_afterDashPowerup.HasValue) {
                LaunchPowerUp(_afterDashPowerup.Value);
                _afterDashPowerup = null;
            }
        }

        private PowerupType? _afterDashPowerup;
	
        /// <summary>
        /// The constructor builds the ordered plan of level distances and types that GetNextPowerup
        /// hands out.
        /// </summary>
        public class PowerupMap {
	        public int SpawnedPowerupAmount { get; private set; }
            public readonly List<PowerupType> EasyPowerupsToUse;

	        private readonly List<PowerupType> _easyPlaceablePowerups;

	        public PowerupMap(int levelLength, int distanceToStart, int distanceToEnd) {
		        // Used as substitutes in RegisterPowerupSpawn when a follow-up section cannot be
		        // placed.
		        _easyPlaceablePowerups = new List<PowerupType> {
			        PowerupType.BirdCall, 
			        PowerupType.CoinMagnet, 
			        PowerupType.Invincibility, 
			        PowerupType.Shield, 
			        PowerupType.SlowMotion
		        };
                {
                    var powerups = PlayerInventory.UnlockedPowerupTypes();
                    IList<PowerupType> placeablePowerups = FilterPlaceablePowerups(powerups);
                    
                    // Computed before the debug override, so substitutes still come from the
                    // unlocked types.
                    EasyPowerupsToUse = placeablePowerups
                        .Where(s => _easyPlaceablePowerups.Contains(s))
                        .ToList();
                    if (EasyPowerupsToUse.Count == 0) {
                        EasyPowerupsToUse.Add(PowerupType.Dash);
                    }
                    
                    if (Singleton<PowerupManager>.Instance.UseDebugPowerup) {
                        powerups = new List<PowerupType> {Singleton<PowerupManager>.Instance.DebugPowerup};
	                    placeablePowerups = powerups;
                    }
                    RandomBucket<PowerupType> bucket = new RandomBucket<PowerupType>(2, false, placeablePowerups);

                    var placingList = new List<PowerupType>();
                    // Created before the early return, so GetNextPowerup returns null rather than
                    // failing when nothing is planned.
                    _powerupsToSpawn = new Queue<Tuple<int, PowerupType>>();

                    int amount = GetPowerupAmount();
                    if (amount <= 0 || placeablePowerups.Count == 0) {
                        return;
                    }

                    for (int i = 0; i < amount; i++) {
                        placingList.Add(bucket.Next);
                    }

                    // Spacing uses the level length minus both margins. Example: length 100 with
                    // margins 15 and 20 leaves 65, so a single powerup sits at 15 + 32 = 47. Three
                    // powerups get a gap of 65 / 2 = 32 and sit at 15, 47 and 79.
                    levelLength -= distanceToStart + distanceToEnd;
                    if (amount <= 1) {
                        //special case when only one powerup is placed at the center of the level
                        _powerupsToSpawn.Enqueue(new Tuple<int, PowerupType>(distanceToStart + levelLength / 2, placingList[0]));
                    } else {
                        int gap = levelLength / (amount - 1);

                        for (int i = 0; i < placingList.Count; i++) {
                            _powerupsToSpawn.Enqueue(new Tuple<int, PowerupType>(distanceToStart + i * gap, placingList[i]));
                            // The logged offset leaves out distanceToStart.
                            Debug.Log(string.Format("Placing powerup {0} at {1}", placingList[i], i * gap));
                        }
                    }
                }
            }

            /// <summary>
            /// Hands out entries in order of increasing distance, and returns null once the plan is
            /// used up.
            /// </summary>
            public Tuple<int, PowerupType> GetNextPowerup() {
                if (_powerupsToSpawn.Count > 0) {
                    return _powerupsToSpawn.Dequeue();
                }
                return null;
            }

            private IList<PowerupType> FilterPlaceablePowerups(List<PowerupType> unlockedPowerupTypes) {
                List<PowerupType> placeable = new List<PowerupType>();
                foreach (PowerupType powerupType in unlockedPowerupTypes) {
                    // Types without follow-up sections are not planned: RegisterPowerupSpawn never
                    // registers them.
                    var type = PowerupManager.GetPowerupFromEnum(powerupType);
                    if (SectionAtlas.HasAnySection(type.SectionsAfterPowerup)) {
                        placeable.Add(powerupType);
                    }
                }
                return placeable;
            }

            private Queue<Tuple<int, PowerupType>> _powerupsToSpawn;

            /// <summary>
            /// SpawnedPowerupAmount keeps the level's total. It is the selected animal's amount, or
            /// zero when its stamina is not positive, and the inspector override wins over both.
            /// During a powerup tutorial the returned amount is one lower, so 3 plans 2 and 1 plans
            /// none.
            /// </summary>
            private int GetPowerupAmount() {
                PlayerInventory.AnimalLevelInfo animalLevelInfo = PlayerInventory.GetAnimalInfo(PlayerInventory.SelectedAnimalType);

	            SpawnedPowerupAmount = animalLevelInfo.PowerupAmount;
	            

                if (animalLevelInfo.Stamina <= 0) {
                    SpawnedPowerupAmount = 0;
                }
	            if (Singleton<PowerupManager>.Instance.OverrideItemAmount) {
		            SpawnedPowerupAmount = Singleton<PowerupManager>.Instance.CustomItemAmount;
	            }

                int amount = SpawnedPowerupAmount;
	            if (Singleton<TutorialManager>.Instance.PowerupTutorialActive.HasValue) {
		            TutorialPowerup = Singleton<TutorialManager>.Instance.PowerupTutorialActive;
                    amount -= 1;
	            }
	            return amount;
            }

            /// <summary>
            /// Set only when a powerup tutorial is active while the plan is built.
            /// </summary>
            public Nullable<PowerupType> TutorialPowerup { get; private set; }
        }
    }
}
