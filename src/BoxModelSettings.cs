/*
 * Singleton settings asset that maps each box config row id to a model prefab. InstantiateModel
 * looks up the id and creates a new instance of that prefab.
 */
using System;
using AdvancedInspector;
using MiveRix;
using UnityEngine;

[Serializable]
public class BoxModelDictionary : UDictionary<Google2u.GSBoxConfig.rowIds, BoxModelSettingHolder> { }

[Serializable]
public class BoxModelSettingHolder
{
    public Transform ModelPrefab;
}

public class BoxModelSettings : ScriptableSingleton<BoxModelSettings>{

    [SerializeField]
    private BoxModelDictionary _settings = new BoxModelDictionary();


    public Transform InstantiateModel(Google2u.GSBoxConfig.rowIds boxType)
    {
        var holder = _settings[boxType];
        return Instantiate(holder.ModelPrefab);
    }

}
