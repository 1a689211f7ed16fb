using MiveRix;
using UnityEngine;
using _WildCity.Data;

/// <summary>
/// Model prefab and UI sprite per powerup type, edited in the inspector.
/// </summary>
public class PowerupSettings : ScriptableSingleton<PowerupSettings>
{
    [SerializeField]
    private UIIconDictionary _settings = new UIIconDictionary();

    public Sprite GetSprite(PowerupType powerup)
    {
        return _settings[powerup].Sprite;
    }

    public Transform GetModelPrefab(PowerupType powerup)
    {
        return _settings[powerup].ModelPrefab;
    }
}
