/*
 * Keeps the player's animals and powerups (each with a level and a card count) and the coin and
 * life balances, and reports changes through static events. The static constructor reads the
 * level-up card and coin tables from config rows. Load must run before the inventory is used: it
 * decodes the saved JSON from CloudVariables, or builds a fresh inventory. Adding cards or
 * levelling up changes the shared _items object, then Save writes all of it back. Card tables are
 * indexed by the current level and coin tables by level minus one, so both tables must reach those
 * indexes for every level below the maximum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CloudOnce;
using Google2u;
using GameAnalyticsSDK;
using SIS;
using MiveRix;
using UnityEngine;
using _WildCity.PowerUp;

using Rarity = _WildCity.Rewards.Rareness;
using AnimalType = _WildCity.Data.AnimalType;
using PowerupType = _WildCity.Data.PowerupType;

public static class PlayerInventory
{
    public const int AnimalsMaxLevel  = 10;
    public const int PowerupsMaxLevel = 5;

    public static   bool      DebugStartWithoutMenu = false;
    private static  AnimalType                         _selectedAnimalType;
    /// <summary>
    /// Holds the Animals and Powerups dictionaries that every method here reads and changes. Load
    /// replaces the whole object, so any reference kept from before Load goes stale.
    /// </summary>
    private static Items                               _items                = new Items();
    /// <summary>
    /// Caches the list returned by UnlockedPowerupTypes. It starts null, so the first call always
    /// builds it.
    /// </summary>
    private static List<PowerupType>                   _unlockedPowerupTypes = null;

    /// <summary>
    /// Fills the level-up tables from config, then precomputes suffix sums. Entry i holds the cards
    /// needed to go from level i to the end of the table. Example: requirements [2,4,10] give a
    /// total of 16, and the loop stores 16, then 14, then 10.
    /// </summary>
    static PlayerInventory()
    {
        LevelUpCardsRequiredPowerups = GSLevelUpConfig.Instance.GetRow(GSLevelUpConfig.rowIds.ConfigPowerups)._CardsRequired.ToArray();
        LevelUpCostsPowerups = GSLevelUpConfig.Instance.GetRow(GSLevelUpConfig.rowIds.ConfigPowerups)._Cost.ToArray();

        LevelUpCardsRequiredAnimals = GSLevelUpConfig.Instance.GetRow(GSLevelUpConfig.rowIds.ConfigAnimals)._CardsRequired.ToArray();
        LevelUpCostsAnimals = GSLevelUpConfig.Instance.GetRow(GSLevelUpConfig.rowIds.ConfigAnimals)._Cost.ToArray();

        int cardsToMax = LevelUpCardsRequiredAnimals.Sum();
        MaxAnimalCards = new int[LevelUpCardsRequiredAnimals.Length];
        for(int i = 0; i < LevelUpCardsRequiredAnimals.Length; i++ )
        {
            MaxAnimalCards[i] = cardsToMax;
            cardsToMax -= LevelUpCardsRequiredAnimals[i];
            
        }

        cardsToMax = LevelUpCardsRequiredPowerups.Sum();
        MaxPowerupCards = new int[LevelUpCardsRequiredPowerups.Length];
        for (int i = 0; i < LevelUpCardsRequiredPowerups.Length; i++)
        {
            MaxPowerupCards[i] = cardsToMax;
            cardsToMax -= LevelUpCardsRequiredPowerups[i];

        }

    }

    #region Events

    public static event Action                     Loaded;
    public static event Action                     CoinsAmountChanged;
    public static event Action                     LifeAmountChanged;
    public static event Action<AnimalType, int> AnimalLevelUp;
    public static event Action<PowerupType, int> PowerupLevelUp;
    public static event Action                   AnimalItemsAdded;
    public static event Action                   PowerupItemsAdded;
    public static event Action                   SelectedanimalChanged;
    public static event Action                   NewItemAquired;

    #endregion

    #region properties

    public static bool HasLoaded { get; private set; }

    [Serializable]
    public class AnimalLevelInfo : ItemLevelInfo
    {
        public AnimalType                 AnimalType;
        /// <summary>
        /// The cooldown is kept as a ToBinary long because Unity's JsonUtility does not serialize
        /// DateTime fields. The default of 0 decodes to DateTime.MinValue, which counts as an
        /// already finished cooldown.
        /// </summary>
        public long                       StaminaCooldownFinishTimeInternal;
        public int                        Stamina;

        public AnimalLevelInfo(AnimalType animalType)
        {
            AnimalType = animalType;
        }

        public DateTime StaminaCooldownFinishTime
        {
            get { return DateTime.FromBinary(StaminaCooldownFinishTimeInternal); }
            set { StaminaCooldownFinishTimeInternal = value.ToBinary(); }
        }

        /// <summary>
        /// Refills stamina only when all three hold: stamina is used up, the cooldown has passed
        /// and the animal is owned. The per-level stamina table is read at Level - 1, so level 1
        /// uses the first entry. The refill saves the whole inventory.
        /// </summary>
        public void CheckResetStamina()
        {
            if (Stamina <= 0 && StaminaCooldownFinishTime <= DateTime.Now && Level > 0)
            {
                Stamina = GSPowerupSystemConfig.Instance.GetRow(GSPowerupSystemConfig.rowIds.Stamina)._PerLevel[Level - 1];
                Save();
            }
        }

        public override bool IsMaxLevel     {get { return Level == AnimalsMaxLevel; }}

        /// <summary>
        /// Adds the rarity's start amount to the level minus one. Example: a start amount of 2 at
        /// level 3 gives 4. First throws if no rarity row matches the animal's rarity string.
        /// </summary>
        public int PowerupAmount
        {
            get
            {
                string rarity = GSAnimalConfig.Instance.GetRow(AnimalType.ToString())._Rarity;
                int startPowerups = GSRarityConfig.Instance.Rows.First(r => r._Rarerity == rarity)._AnimalStartPowerupAmount;
                return startPowerups + Level - 1;
            }
        }
    }

    [Serializable]
    public class ItemLevelInfo
    {
        /// <summary>
        /// Level 0 means the item is not owned yet. Amount is the number of unspent cards. New
        /// starts true, and GetNewAvailable counts it for owned items.
        /// </summary>
        public int Level;
        public int Amount;
        public bool New = true;
        public ItemLevelInfo()
        {
        }

        /// <summary>
        /// Uses the powerup cap; AnimalLevelInfo overrides it with the animal cap.
        /// </summary>
        public virtual bool IsMaxLevel      {get { return Level == PowerupsMaxLevel; }}
    }

    public static int Lifes
    {
        get { return DBManager.GetFunds("lifes"); }
    }

    /// <summary>
    /// Applies any amount, negative ones included, to the funds and to AccountValue. Only positive
    /// amounts are reported to analytics, as a source tagged "Box".
    /// </summary>
    public static void AddLifes(int amount, string itemID, bool ingame = false)
    {
        DBManager.IncreaseFunds("lifes", amount);
        OnLifeAmounyChanged();
        CloudVariables.AccountValue += amount;

        if (amount > 0)
        {
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "Lifes",  amount, "Box", itemID);
        }
    }
    /// <summary>
    /// Writes the reduced balance directly. It then adds the amount to the cloud lifetime counter
    /// and pushes that total to the LifesUsed achievement.
    /// </summary>
    public static void UseLifes(int amount = 1)
    {
        int fund = DBManager.GetFunds("lifes")- amount;
        DBManager.SetFunds("lifes", fund);
        CloudVariables.LifesUsed += (uint)amount;
        AchievementsManager.Update(AchievementsManager.LifesUsed, (int)CloudVariables.LifesUsed);
        OnLifeAmounyChanged();
    }

    /// <summary>
    /// When the balance is too low it shows NoFundsPopup with the price and the caller's callback,
    /// returns false and leaves the balance unchanged. On success it also adds the spent amount to
    /// AccountValue.
    /// </summary>
    public static bool UseCoins(int amount, Action onPurchased)
    {
        int fund = DBManager.GetFunds("coins");
        if (fund < amount)
        {
            Singleton<NoFundsPopup>.Instance.Show(amount, onPurchased);
            return false;
        }
        int left = fund - amount;

        DBManager.SetFunds("coins", left);
        CloudVariables.AccountValue += amount;
        OnCoinsAmountChanged();
        return true;

    }

    /// <summary>
    /// Raises CoinsAmountChanged without touching the balance, so listeners can refresh after a
    /// change made elsewhere.
    /// </summary>
    public static void UpdateCoins()
    {
        OnCoinsAmountChanged();
    }

    public static int Coins
    {
        get { return DBManager.GetFunds("coins"); }
    }

    /// <summary>
    /// Zero or negative amounts are ignored completely. Analytics gets an "IAP" event when
    /// fromStore is set, else a "Box" event when fromBox is set; if both are set, only the IAP
    /// event is sent.
    /// </summary>
    public static void AddCoins(int amount, bool fromStore, string packName = "", bool fromBox = false)
    {
        if(amount > 0)
        {

            DBManager.IncreaseFunds("coins", amount);
            String itemType = "Coins";
            OnCoinsAmountChanged();
            CloudVariables.AccountValue += amount;
            if (fromStore)
            {
                GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "Coins", amount, "IAP", packName);
            }
            else if(fromBox)
            {
                GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, itemType, amount, "Box", packName);
            }
        }

    }

    
    /// <summary>
    /// For an animal not yet in the dictionary this returns a new Level 0 object that is not
    /// stored.
    /// </summary>
    public static AnimalLevelInfo SelectedAnimalInfo { get { return GetAnimalInfo(_selectedAnimalType); } }

    public static List<AnimalType> AllAnimalTypes
    {
        get
        {
            return Enum.GetValues(typeof(AnimalType)).Cast<AnimalType>().ToList();
        }
    }

    public static List<PowerupType> AllPowerupTypes
    {
        get
        {
            return Enum.GetValues(typeof(PowerupType)).Cast<PowerupType>().ToList();
        }
    }

    /// <summary>
    /// The setter saves the choice to the cloud and raises SelectedanimalChanged. Load writes the
    /// backing field directly, so restoring the saved choice triggers neither.
    /// </summary>
    public static AnimalType SelectedAnimalType
    {
        get
        {
            return _selectedAnimalType;
        }
        set
        {
            _selectedAnimalType = value;
            CloudVariables.SelectedPlayerAnimal = (int) _selectedAnimalType;
            Singleton<CloudManager>.Instance.Save();
            OnSelectedanimalChanged();
        }
            
        
    }

    public static int[]    LevelUpCostsAnimals { get; private set; }
    public static int[]    LevelUpCardsRequiredAnimals { get; private set; }

    public static int[] LevelUpCostsPowerups { get; private set; }
    public static int[] LevelUpCardsRequiredPowerups { get; private set; }

    /// <summary>
    /// Indexed by current level: MaxAnimalCards[Level] is the number of cards still needed to reach
    /// the top of the table.
    /// </summary>
    public static int[] MaxAnimalCards { get; private set; }
    public static int[] MaxPowerupCards { get; private set; }


    #endregion

    #region Methods

    public static void AddAnimal(AnimalType type, int count = 1, bool doSave = true)
    {
        // A fresh Load pre-creates every type at Level 0, so this branch runs for types missing
        // from the dictionary and for the first card of a Level 0 type (but not for Load's starter).
        if (!_items.Animals.ContainsKey(type) || doSave && _items.Animals[type].Level == 0)
        {
            // GetAnimalInfo returns the stored entry when there is one, so this only creates a new
            // entry for types missing from the dictionary. Either way the item is announced as
            // newly acquired.
            _items.Animals[type] = GetAnimalInfo(type);
            OnNewItemAquired();
            GameAnalytics.NewDesignEvent("inventory:itemunlocked:" + type.ToString(), 1);
        }
        _items.Animals[type].Amount += count;
        // A first card lifts a Level 0 item to level 1; extra cards for an owned item only raise
        // Amount.
        if (_items.Animals[type].Level == 0)
        {
            _items.Animals[type].Level = 1;
        }

        // With doSave false, Load can grant its starter animal without AccountValue, events,
        // saving, achievements or analytics.
        if (doSave)
        {
            CloudVariables.AccountValue++;
            OnAnimalItemsAdded();
            Save();
            // The collector achievement is a fresh count of every animal above level 0, not an
            // increment.
            AchievementsManager.Update(AchievementsManager.AnimalCollector, GetUnlockedItems(_items.Animals.Values));
            if (IsLegendary(type))
                UpdateLegendaryCollectorAchievement();
            GameAnalytics.NewDesignEvent("inventory:itemreceived:" + type.ToString(), count);
        }
    }

    /// <summary>
    /// Works like AddAnimal, but always takes the full path: events, save, achievements and
    /// analytics. There is no doSave switch.
    /// </summary>
    public static void AddPowerup(PowerupType type, int count = 1)
    {

        if (!_items.Powerups.ContainsKey(type) || _items.Powerups[type].Level == 0)
        {
            _items.Powerups[type] = GetPowerupInfo(type);
            OnNewItemAquired();
            GameAnalytics.NewDesignEvent("inventory:itemunlocked:" + type.ToString(), 1);
        }

        _items.Powerups[type].Amount += count;
        if (_items.Powerups[type].Level == 0)
        {
            _items.Powerups[type].Level = 1;
        }


        CloudVariables.AccountValue++;
        OnPowerupItemsAdded();
        Save();
        AchievementsManager.Update(AchievementsManager.PowerupCollector, GetUnlockedItems(_items.Powerups.Values));
        
        if (IsLegendary(type))
            UpdateLegendaryCollectorAchievement();

        GameAnalytics.NewDesignEvent("inventory:itemreceived:" + type.ToString(), count);

    }

    /// <summary>
    /// Checks only the card count, never coins. The requirement is read at the current level: at
    /// level 2 it compares Amount with LevelUpCardsRequiredAnimals[2]. Missing types and max-level
    /// animals return false.
    /// </summary>
    public static bool CheckAnimalLevelUpAmountOnly(AnimalType type)
    {
        if (!_items.Animals.ContainsKey(type))
        {
            return false;
        }

        AnimalLevelInfo itemLevelInfo = _items.Animals[type];

        if (itemLevelInfo.Level == AnimalsMaxLevel)
        {
            return false;
        }

        bool enoughCardsToLevelUp = itemLevelInfo.Amount >= LevelUpCardsRequiredAnimals[itemLevelInfo.Level];

        return enoughCardsToLevelUp;
    }

    /// <summary>
    /// Powerup version of the card-only check: same indexing, capped at PowerupsMaxLevel.
    /// </summary>
    public static bool CheckPowerupLevelUpAmountOnly(PowerupType type)
    {
        if (!_items.Powerups.ContainsKey(type))
        {
            return false;
        }

        ItemLevelInfo itemLevelInfo = _items.Powerups[type];

        if (itemLevelInfo.Level == PowerupsMaxLevel)
        {
            return false;
        }

        bool enoughCardsToLevelUp = itemLevelInfo.Amount >= LevelUpCardsRequiredPowerups[itemLevelInfo.Level];

        return enoughCardsToLevelUp;
    }

    /// <summary>
    /// True if any stored animal has enough cards, whatever its coin cost.
    /// </summary>
    public static bool AnimalLevelupAvailableAmountOnly => _items.Animals.Any(keyValuePair => CheckAnimalLevelUpAmountOnly(keyValuePair.Key));
    public static bool PowerupLevelupAvailableAmountOnly => _items.Powerups.Any(keyValuePair => CheckPowerupLevelUpAmountOnly(keyValuePair.Key));

    /// <summary>
    /// The type must be in the dictionary and at level 1 or higher, because the cost is read at
    /// Level - 1. Cards and max level are not checked here; CheckAnimalLevelUpAmountOnly covers
    /// those. If coins are short, UseCoins shows the popup with this popup's LevelUpOnClick and
    /// nothing changes.
    /// </summary>
    public static bool DoAnimalLevelUp(AnimalType type)
    {
        AnimalLevelInfo itemLevelInfo = _items.Animals[type];
        bool fundsEnough = UseCoins(LevelUpCostsAnimals[itemLevelInfo.Level - 1], Singleton<AnimalInfoPopup>.Instance.LevelUpOnClick);
        if (!fundsEnough)
        {
            return false;
        }
        
        // The post-increment subtracts the requirement for the old level, then raises the level.
        // Example: level 2, requirement[2] = 5, Amount 7 gives Amount 2 at level 3.
        itemLevelInfo.Amount -= LevelUpCardsRequiredAnimals[itemLevelInfo.Level++];
        // Clearing the cooldown and stamina lets CheckResetStamina refill at once from the new
        // level's stamina entry.
        itemLevelInfo.StaminaCooldownFinishTime = DateTime.MinValue;
        itemLevelInfo.Stamina = 0;
        itemLevelInfo.CheckResetStamina();
        CloudVariables.AccountValue++;

        OnAnimalLevelUp(type, itemLevelInfo.Level);
        Save();
        AchievementsManager.Update(AchievementsManager.AnimalUpgrader, GetLevelUpsDone(_items.Animals.Values));
        // The level has already gone up, so Level - 2 points at the cost that was actually
        // charged.
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "Coins", LevelUpCostsAnimals[itemLevelInfo.Level - 2], "AnimalUpgrade", "Upgrade" );

        return true;
    }

    private static int GetUnlockedItems(IEnumerable<ItemLevelInfo> infos)
    {
        int unlocked = 0;
        foreach (ItemLevelInfo info in infos)
        {
            if (info.Level > 0)
                unlocked++;
        }
        return unlocked;
    }

    /// <summary>
    /// Adds Level - 1 for each item, and Max keeps unowned items at 0. Example: levels 1, 3 and 0
    /// give 0 + 2 + 0 = 2.
    /// </summary>
    private static int GetLevelUpsDone(IEnumerable<ItemLevelInfo> infos)
    {
        int levelUps = 0;
        foreach (var info in infos)
            levelUps += Mathf.Max(0, info.Level - 1);
        return levelUps;
    }

    /// <summary>
    /// Same flow as DoAnimalLevelUp without the stamina reset. Here the level-up event fires before
    /// Save.
    /// </summary>
    public static bool DoPowerupLevelUp(PowerupType type)
    {
        ItemLevelInfo itemLevelInfo = _items.Powerups[type];
        bool fundsEnough = UseCoins(LevelUpCostsPowerups[itemLevelInfo.Level - 1], Singleton<PowerupInfoPopup>.Instance.LevelUpOnClick);

        if (!fundsEnough)
        {
            return false;
        }
        itemLevelInfo.Amount -= LevelUpCardsRequiredPowerups[itemLevelInfo.Level++];
        OnPowerupLevelUp(type, itemLevelInfo.Level);
        CloudVariables.AccountValue++;
        Save();
        AchievementsManager.Update(AchievementsManager.PowerupUpgrader, GetLevelUpsDone(_items.Powerups.Values));
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "Coins", LevelUpCostsPowerups[itemLevelInfo.Level - 2], "PowerupUpgrade", "Upgrade");

        return true;
    }

    /// <summary>
    /// Missing types come back as a Level 0 object, so this is false for them.
    /// </summary>
    public static bool HasAnimal(AnimalType type)
    {
        return GetAnimalInfo(type).Level >= 1;
    }

    /// <summary>
    /// A missing type gets a new object that is not added to the dictionary. Changes to it are kept
    /// only if the caller stores it, as AddAnimal does.
    /// </summary>
    public static AnimalLevelInfo GetAnimalInfo(AnimalType type)
    {
        if (!_items.Animals.ContainsKey(type))
        {
            return new AnimalLevelInfo(type);
        }

        return _items.Animals[type];
    }

    public static bool HasPowerup(PowerupType type)
    {
        return GetPowerupInfo(type).Level >= 1;
    }

    public static ItemLevelInfo GetPowerupInfo(PowerupType type)
    {
        if (!_items.Powerups.ContainsKey(type))
        {
            return new ItemLevelInfo();
        }

        return _items.Powerups[type];
    }

    /// <summary>
    /// Counts every dictionary entry whatever its level; after a fresh Load that includes every
    /// powerup type at level 0.
    /// </summary>
    public static int UnlockedPowerupCount { get { return _items.Powerups.Count; } }

    public static int MenuCountCoins { get; set; }

    /// <summary>
    /// Needs both enough cards and enough coins for one animal below the cap. The coin lookup runs
    /// only when the card check passes, because &amp;&amp; short-circuits.
    /// </summary>
    public static bool CanUpgradeAnimal
    {
        get
        {
            foreach (var keyValuePair in _items.Animals)
            {
                if (keyValuePair.Value.Level == PlayerInventory.AnimalsMaxLevel) continue;
                
                var enoghCardsToLevelUp = keyValuePair.Value.Amount >=
                                          LevelUpCardsRequiredAnimals[keyValuePair.Value.Level];

                var hasEnoughToUpgrade = enoghCardsToLevelUp && Coins >= LevelUpCostsAnimals[keyValuePair.Value.Level - 1];
                if (hasEnoughToUpgrade)
                    return true;
                
            }

            return false;
        }
    }

    public static bool CanUpgradePowerup
    {
        get
        {
            foreach (var keyValuePair in _items.Powerups)
            {
                if (keyValuePair.Value.Level == PlayerInventory.PowerupsMaxLevel ) continue;

                var enoghCardsToLevelUp = keyValuePair.Value.Amount >=
                                          LevelUpCardsRequiredPowerups[keyValuePair.Value.Level];

                var hasEnoughToUpgrade = enoghCardsToLevelUp && Coins >= LevelUpCostsPowerups[keyValuePair.Value.Level - 1];
                if (hasEnoughToUpgrade)
                    return true;
                
            }

            return false;
        }
    }

    /// <summary>
    /// True once any item has gone past level 1, meaning at least one level-up was done.
    /// </summary>
    public static bool HasUpgradedAnimals      { get { foreach (var keyValuePair in _items.Animals) { if (keyValuePair.Value.Level > 1) { return true; } } return false; } }
    public static bool HasUpgradedPowerups     { get { foreach (var keyValuePair in _items.Powerups) { if (keyValuePair.Value.Level > 1) { return true; } } return false; } }

    /// <summary>
    /// Returns the cached list while its Count equals the number of dictionary entries; otherwise
    /// it rebuilds the list with only the types at level 1 or above. Callers get the shared list
    /// instance, not a copy.
    /// </summary>
    public static List<PowerupType> UnlockedPowerupTypes()
    {
        if (_unlockedPowerupTypes != null && _unlockedPowerupTypes.Count == _items.Powerups.Count)
        {
            return _unlockedPowerupTypes;
        }

        _unlockedPowerupTypes = new List<PowerupType>();
        foreach (var powerup in _items.Powerups)
        {
            if (powerup.Value.Level >= 1)
            {
                _unlockedPowerupTypes.Add(powerup.Key);
            }
        }

        return _unlockedPowerupTypes;
    }

    /// <summary>
    /// The body is empty, so the Load and Save messages passed in are dropped.
    /// </summary>
    private static void Log(string text)
    {
    }

    /// <summary>
    /// A saved inventory is base64 text holding JSON from JsonUtility and replaces _items as a
    /// whole. Without one, every animal and powerup type is added at level 0, then the starter
    /// animal is granted without saving. Neither path calls Save, so a fresh inventory stays in
    /// memory until the next save.
    /// </summary>
    public static void Load()
    {
        if (!string.IsNullOrEmpty(CloudVariables.ItemsInventory))
        {
            Log("PlayerInventory: Load player inventory from cloud data: '" + CloudOnce.Internal.Utils.CloudOnceUtils.FromBase64StringToString(CloudVariables.ItemsInventory) + "'");
            _items = JsonUtility.FromJson<Items>(CloudOnce.Internal.Utils.CloudOnceUtils.FromBase64StringToString(CloudVariables.ItemsInventory));
            Log("PlayerInventory: Loaded successfully");
        }
        else
        {
            Log("PlayerInventory: Build fresh Inventory!");
            _items = new Items();
            Array values = Enum.GetValues(typeof(AnimalType));
            for (int i = 0; i < values.Length; i++)
            {
                AnimalType key = (AnimalType) values.GetValue(i);
                _items.Animals.Add(key, new AnimalLevelInfo(key));
            }

            values = Enum.GetValues(typeof(PowerupType));
            for (int i = 0; i < values.Length; i++)
            {
                PowerupType key = (PowerupType) values.GetValue(i);
                _items.Powerups.Add(key, new ItemLevelInfo());
            }
            AddAnimal(AnimalType.Tiger, 1, false);


        }
        // The saved int is cast straight to the enum.
        _selectedAnimalType = (AnimalType)CloudVariables.SelectedPlayerAnimal;
        

        HasLoaded = true;
        OnLoaded();
    }

    /// <summary>
    /// Writes nothing while CloudVariables.LevelReached is negative. Otherwise it serializes the
    /// whole inventory to base64 JSON and asks CloudManager to save, if an instance exists.
    /// </summary>
    public static void Save()
    {
        if (CloudVariables.LevelReached >= 0)
        {
            Log("PlayerInventory: Save!");
            CloudVariables.ItemsInventory = CloudOnce.Internal.Utils.CloudOnceUtils.ToBase64String(JsonUtility.ToJson(_items));
            if (Singleton<CloudManager>.Instance != null)
            {
                Singleton<CloudManager>.Instance.Save();
            }

        }
    }

    /// <summary>
    /// Neither debug clear saves or raises events; the change stays in memory until the next Save.
    /// </summary>
    public static void DebugClearAnimals()
    {
        _items.Animals.Clear();
    }

    public static void DebugClearPowerups()
    {
        _items.Powerups.Clear();
    }

    #endregion

    #region Events

    private static void OnAnimalLevelUp(AnimalType type, int level)
    {
        AnimalLevelUp?.Invoke(type, level);
    }

    private static void OnPowerupLevelUp(PowerupType type, int level)
    {
        PowerupLevelUp?.Invoke(type, level);
    }

    private static void OnLoaded()
    {
        Loaded?.Invoke();
    }

    /// <summary>
    /// Skips the selected animal, unowned animals and animals still cooling down, and keeps the one
    /// with the most powerups. Only a strictly smaller amount is skipped, so on a tie the later
    /// entry in the dictionary wins. Returns null when no animal qualifies.
    /// </summary>
    public static AnimalType? GetNextFreeAnimal()
    {
        KeyValuePair<AnimalType, AnimalLevelInfo>? findMax = null;
        foreach (var keyValuePair in _items.Animals)
        {
            if (keyValuePair.Key == SelectedAnimalType)
                continue;
            if (keyValuePair.Value.Level < 1 || keyValuePair.Value.StaminaCooldownFinishTime > DateTime.Now)
                continue;
            if (findMax.HasValue)
            {
                if (keyValuePair.Value.PowerupAmount < findMax.Value.Value.PowerupAmount)
                    continue;
            }

            findMax = keyValuePair;
        }

        if (findMax != null)
            return findMax.Value.Key;

        return null;

    }

    private static void OnCoinsAmountChanged()
    {
        CoinsAmountChanged?.Invoke();
    }

    private static void OnLifeAmounyChanged()
    {
        LifeAmountChanged?.Invoke();
    }

    /// <summary>
    /// Counts items of both kinds with enough cards for their next level, ignoring coins, so the
    /// total can include level-ups the player cannot afford yet.
    /// </summary>
    public static int GetLevelupsAvailable()
    {
        int animals = 0;
        foreach (KeyValuePair<AnimalType, AnimalLevelInfo> keyValuePair in _items.Animals)
        {
            if (keyValuePair.Value.Level >= AnimalsMaxLevel)
                continue;

            if (keyValuePair.Value.Amount >= LevelUpCardsRequiredAnimals[keyValuePair.Value.Level])
                animals++;
        }

        int powerups = 0;
        foreach (KeyValuePair<PowerupType, ItemLevelInfo> keyValuePair in _items.Powerups)
        {
            if (keyValuePair.Value.Level >= PowerupsMaxLevel)
                continue;

            if (keyValuePair.Value.Amount >= LevelUpCardsRequiredPowerups[keyValuePair.Value.Level])
                powerups++;
        }

        return animals + powerups;
    }

    private static void OnAnimalItemsAdded()
    {
        AnimalItemsAdded?.Invoke();
    }

    private static void OnPowerupItemsAdded()
    {
        PowerupItemsAdded?.Invoke();
    }

    private static void OnSelectedanimalChanged()
    {
        SelectedanimalChanged?.Invoke();
    }

    /// <summary>
    /// Counts owned items whose New flag is still set; Level 0 entries are excluded.
    /// </summary>
    public static int GetNewAvailable()
    {
        int animals = _items.Animals.Count(o => o.Value.New && !(o.Value.Level < 1));
        
        int powerups = _items.Powerups.Count(o => o.Value.New && !(o.Value.Level < 1));

        return animals + powerups;
    }

    private static void OnNewItemAquired()
    {
        NewItemAquired?.Invoke();
    }

    /// <summary>
    /// Returns null as soon as any owned animal has finished its cooldown, meaning one can be used
    /// now. Otherwise it returns the earliest finish time. With no owned animals the loop never
    /// runs and DateTime.MaxValue comes back instead of null.
    /// </summary>
    public static DateTime? GetAnimalsCooldownFirstFinished()
    {
        DateTime firstFinished = DateTime.MaxValue;

        foreach (KeyValuePair<AnimalType, AnimalLevelInfo> keyValuePair in _items.Animals)
        {
            if (keyValuePair.Value.Level == 0)
                continue;

            if (keyValuePair.Value.StaminaCooldownFinishTime <= DateTime.Now)
                return null;

            if (keyValuePair.Value.StaminaCooldownFinishTime < firstFinished)
                firstFinished = keyValuePair.Value.StaminaCooldownFinishTime;
        }

        return firstFinished;

    }

    /// <summary>
    /// Routes to the animal or the powerup check depending on the holder's IsAnimal flag.
    /// </summary>
    public static bool IsUnlockedItem(_WildCity.Rewards.RewardBoxFactory.ItemHolder itemHolder)
    {
        if (itemHolder.IsAnimal)
        {
            return PlayerInventory.HasAnimal(itemHolder.Animal);
        }

        return PlayerInventory.HasPowerup(itemHolder.Powerup);
        
    }

    /// <summary>
    /// Legendary and Exclusive share one color. Normal and any unknown rarity name get opaque
    /// white.
    /// </summary>
    public static Color32 GetRarityColor(string rarity)
    {
        switch (rarity)
        {
            case "Normal":
                return new Color32(255, 255, 255, 255);
            case "Rare":
                return new Color32(234, 255, 43, 255);
            case "Epic":
                return new Color32(255, 31, 31, 255);
            case "Legendary":
                return new Color32(181, 0, 187, 255);
            case "Exclusive":
                return new Color32(181, 0, 187, 255);
        }
        return new Color32(255, 255, 255, 255);
    }
    #endregion

    /// <summary>
    /// Drops the subscribers of all nine events; HasLoaded and the inventory data are left as they
    /// are.
    /// </summary>
    public static void ClearEvents()
    {
        Loaded = null;
        CoinsAmountChanged = null;
        LifeAmountChanged = null;
        AnimalLevelUp = null;
        PowerupLevelUp = null;
        AnimalItemsAdded = null;
        PowerupItemsAdded = null;
        SelectedanimalChanged = null;
        NewItemAquired = null;
    }

    /// <summary>
    /// Recounts from scratch each time: every owned legendary animal plus every owned legendary
    /// powerup, in one combined total for the achievement. Types absent from the dictionary are
    /// skipped.
    /// </summary>
    private static void UpdateLegendaryCollectorAchievement()
    {
        int legendaryCollectedAmount = 0;
        foreach (var animal in Enum.GetValues(typeof(AnimalType)))
        {
            if ( ! _items.Animals.ContainsKey((AnimalType)animal) )
                continue;

            var animalLevelInfo = _items.Animals[(AnimalType)animal];
            
            if (animalLevelInfo != null && animalLevelInfo.Level > 0 && IsLegendary((AnimalType)animal))
                legendaryCollectedAmount++;
        }

        foreach (var powerup in Enum.GetValues(typeof(PowerupType)))
        {
            if (!_items.Powerups.ContainsKey((PowerupType) powerup))
                continue;

            var powerLevelInfo = _items.Powerups[(PowerupType) powerup];
            
            if (powerLevelInfo != null && powerLevelInfo.Level > 0 && IsLegendary((PowerupType)powerup))
                legendaryCollectedAmount++;
        }
            

        AchievementsManager.Update(AchievementsManager.LegendaryCollector, legendaryCollectedAmount);
    }

    /// <summary>
    /// Compares the config row's rarity string with the name of Rarity.Legendary, so the config
    /// text must match the enum name exactly.
    /// </summary>
    private static bool IsLegendary(AnimalType animalType)
    {
        return GSAnimalConfig.Instance.GetRow(animalType.ToString())._Rarity == Rarity.Legendary.ToString();
    }

    private static bool IsLegendary(PowerupType powerupType)
    {
        return GSPowerupConfig.Instance.GetRow(powerupType.ToString())._Rarity == Rarity.Legendary.ToString();
    }
}
