using System;
using AdvancedInspector;
using MiveRix;
using UnityEngine;
using _WildCity.Data;

[Serializable]
public class AnimalMenuAdjustment
{
    public float MenuScaleFactor = 1f;
    public Vector3 MenuOffset;
}

[Serializable]
public class AnimalPrefabSettingHolder
{
    public Transform ModelPrefab;
    public Sprite MenuSprite;
    public Sprite MapIconSprite;
    public AnimalMenuAdjustment MenuAdjustment = new AnimalMenuAdjustment();
}

[Serializable]
public class AnimalPrefabDictionary : UDictionary<AnimalType, AnimalPrefabSettingHolder> { }

/// <summary>
/// Model prefab, menu sprite, map icon and menu placement per animal, edited in the inspector.
/// </summary>
public class AnimalPrefabSettings : ScriptableSingleton<AnimalPrefabSettings>
{
    [SerializeField]
    private AnimalPrefabDictionary _settings = new AnimalPrefabDictionary();

    public Sprite GetMenuSprite(AnimalType animal)
    {
        return _settings[animal].MenuSprite;
    }

    public Sprite GetMapIconSprite(AnimalType animal)
    {
        return _settings[animal].MapIconSprite;
    }

    /// <summary>
    /// Each call creates a new model; the caller parents and places it.
    /// </summary>
    public Transform InstantiateAnimal(AnimalType animal)
    {
        return Instantiate(_settings[animal].ModelPrefab);
    }

    public AnimalMenuAdjustment GetMenuAdjustment(AnimalType animal)
    {
        return _settings[animal].MenuAdjustment;
    }
}
