using System;
using AdvancedInspector;

using AnimalType = _WildCity.Data.AnimalType;
using PowerupType = _WildCity.Data.PowerupType;

/// <summary>
/// The player's collection as PlayerInventory keeps it, saved as JSON in CloudVariables.ItemsInventory.
/// </summary>
[Serializable]
public class Items
{
    [Serializable]
    public class AnimalDictionary : UDictionary<AnimalType, PlayerInventory.AnimalLevelInfo> {}

    [Serializable]
    public class PowerupDictionary : UDictionary<PowerupType, PlayerInventory.ItemLevelInfo> {}

    public AnimalDictionary  Animals  = new AnimalDictionary();
    public PowerupDictionary Powerups = new PowerupDictionary();
}
