/*
 * Inspector-serializable map from each powerup type to its model prefab and display sprite.
 */
using System;
using _WildCity.Data;
using UnityEngine;

[Serializable]
public class UIIconDictionary : AdvancedInspector.UDictionary<PowerupType, PowerupSettingHolder>
{
}

[Serializable]
public class PowerupSettingHolder
{
    public Transform ModelPrefab;
    public Sprite Sprite;
}
