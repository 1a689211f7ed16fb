/*
 * Singleton settings asset that chooses and spawns blocker objects. SpawnBlockerPrefab looks up
 * the setup for the biome and takes its sidewalk or street prefab. It falls back to a default
 * blocker when the biome has no entry or the chosen slot is empty, and a prefab passed in by the
 * caller overrides both. Blockers are spawned from the pool named "Objects", which is looked up on
 * the first spawn and then cached. Each blocker is then placed and given that pool so it can
 * despawn itself.
 */
using System;
using System.Collections.Generic;
using AdvancedInspector;
using _WildCity.Map;
using _WildCity.Procedual.GraphicsSections;
using PathologicalGames;
using ProceduralToolkit;
using MiveRix;
using UnityEngine;

public class BlockerSettings : ScriptableSingleton<BlockerSettings>
{
    [Serializable]
    private class BiomeBlockerSetupDictionary : UDictionary<BiomeType, BiomeBlockerSetup>  { }

    /// <summary>
    /// Holds one blocker prefab for sidewalk cells and one for street cells of a single biome.
    /// </summary>
    [Serializable]
    private class BiomeBlockerSetup
    {
        public BlockerPrefab SidewalkPrefab;
        public BlockerPrefab StreetBlockerPrefab;
    }

    [Serializable]
    private class MeshCollection
    {
        [SerializeField]
        private List<Transform> _prefabs = new List<Transform>();

        /// <summary>
        /// Spawns a randomly chosen transform from the list and returns its BlockerPrefab
        /// component.
        /// </summary>
        public BlockerPrefab GetRandom(SpawnPool _pool)
        {
            return _pool.Spawn(_prefabs.GetRandom()).GetComponent<BlockerPrefab>();
        }
    }

    private SpawnPool _pool;
    [SerializeField]
    private BlockerPrefab _fallbackBlocker;
    
    [SerializeField]
    private BlockerPrefab _bananaBlocker;

    [SerializeField]
    private BiomeBlockerSetupDictionary _blockerSetup;

    public BlockerPrefab BananaBlockerPrefab
    {
        get { return _bananaBlocker; }
    }

    [SerializeField]
    private AudioClip _bananaDestroySound;

    public AudioClip BananaDestroySound
    {
        get { return _bananaDestroySound; }
    }

    public BlockerPrefab SpawnBlockerPrefab(Point worldPosition, BiomeType biomeType, bool isSidewalk, BlockerPrefab customBlockerPrefab = null)
    {
        if (_pool == null)
        {
            _pool = PoolManager.Pools["Objects"];
        }
        
        BlockerPrefab blockerPrefab = null;
        BiomeBlockerSetup setup;
        // A biome with no entry leaves blockerPrefab null, so it goes to the fallback below.
        if(_blockerSetup.TryGetValue(biomeType, out setup))
        {
            blockerPrefab = isSidewalk ? setup.SidewalkPrefab : setup.StreetBlockerPrefab;
        }
        if (blockerPrefab == null)
        {
            blockerPrefab = _fallbackBlocker;
        }

        // The biome or fallback prefab is still resolved when a custom prefab is given, but it is
        // only spawned if customBlockerPrefab is null.
        BlockerPrefab block = _pool.Spawn((customBlockerPrefab ?? blockerPrefab).transform).GetComponent<BlockerPrefab>();
        block.transform.position = worldPosition.AsVector3;
        // The blocker keeps this pool so that its own Unspawn can later return it here.
        block.Initialize(_pool);
        return block;
    }

}
