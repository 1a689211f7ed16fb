/*
 * Background decoration for one level on the level-selection map. UpdateDisplay returns any
 * previous decoration to its pool and seeds Unity's global random generator with the level number.
 * It then picks a decoration prefab for the level's biome, spawns it from the
 * "LevelSelectionBackgrounds" pool, mirrors it by orientation and restores the random state. The
 * same level therefore always gets the same decoration.
 */
using System;
using PathologicalGames;
using UnityEngine;
using UnityQuery;

[RequireComponent (typeof (RectTransform))]
public class LevelSelectionBackgroundChunk : MonoBehaviour
{
    RectTransform decorationPiece;
	_WildCity.Procedual.GraphicsSections.BiomeType biomeType;
	LevelSelectionMenu.EnvironmentSettingParts environmentSettingParts;
	SpawnPool _pool;

	public RectTransform RectTransform
	{
		get
		{
			return GetComponent <RectTransform>();
		}
	}

	public int LevelNumber
	{
		get;
		set;
	}

	public LevelSelectionMenu.HorizontalOrientation HorizontalOrientation
	{
		get;
		set;
	}

	public void Clear ()
	{
		// Returns the current decoration to the pool it was spawned from.
		if (decorationPiece != null)
		{
			_pool.Despawn (decorationPiece);
		}
	}

    public void UpdateDisplay()
	{
		Clear ();

		// Saving and restoring the global state keeps this seeded pick from changing the random
		// sequence elsewhere.
		var originalState = UnityEngine.Random.state;
		UnityEngine.Random.InitState (LevelNumber);

		biomeType = LevelSelectionMenu.GetBiomeType (LevelNumber);
		environmentSettingParts = MiveRix.Singleton <LevelSelectionMenu>.Instance.settingPartsMap [biomeType];

		var nextBiomeTransition = environmentSettingParts.GetBiomeTransition (LevelSelectionMenu.GetBiomeType (LevelNumber + 1));

		float horizontalOrientation = HorizontalOrientation == LevelSelectionMenu.HorizontalOrientation.Right ? 1f : -1f;

		// decoration pieces
		if (_pool == null)
		{
			_pool = PoolManager.Pools ["LevelSelectionBackgrounds"];
		}
		// The int Range excludes its upper bound, so the index is 0 to Length-1.
		decorationPiece = _pool.Spawn (environmentSettingParts.decorationPrefabs [UnityEngine.Random.Range (0, environmentSettingParts.decorationPrefabs.Length)]) as RectTransform;
		decorationPiece.SetParent (RectTransform);
		decorationPiece.localPosition = Vector3.zero;
		decorationPiece.localScale = Vector3.one;
		// X scale is 1 for Right and -1 otherwise, mirroring the piece horizontally; this
		// overwrites the scale set just above.
		decorationPiece.localScale = new Vector3 (horizontalOrientation, 1f, 1f);

		UnityEngine.Random.state = originalState;
    }
}
