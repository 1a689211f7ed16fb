using System.Collections.Generic;
using MiveRix;
using UnityEngine;

/// <summary>
/// The shared game materials, one per purpose, and the effects applied to all of them.
/// </summary>
public class MaterialSettings : ScriptableSingleton<MaterialSettings>
{
    public enum MaterialPurpose
    {
        Normal
    }

    private const string SaturationProperty = "_Saturation";

    /// <summary>
    /// Indexed by MaterialPurpose.
    /// </summary>
    [SerializeField] private List<Material> _materials = new List<Material>();
    [SerializeField] private Color _menuAmbientLight = Color.white;

    public Material GetMaterial(MaterialPurpose purpose)
    {
        return _materials[(int) purpose];
    }

    /// <summary>
    /// Saturation of every material: 1 is full colour, lower drains it during slow motion.
    /// </summary>
    public void SetSlowmotionEffect(float saturation)
    {
        for (int i = 0; i < _materials.Count; i++)
        {
            _materials[i].SetFloat(SaturationProperty, saturation);
        }
    }

    /// <summary>
    /// The menu is lit by its ambient light, in full colour.
    /// </summary>
    public void SetupMenuLighting()
    {
        RenderSettings.ambientLight = _menuAmbientLight;
        SetSlowmotionEffect(1f);
    }
}
