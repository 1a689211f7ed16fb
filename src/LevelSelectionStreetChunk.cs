/*
 * Street piece for one level on the level-selection map. UpdateDisplay destroys the previous piece
 * and seeds Unity's global random generator with the level number. It looks up this level's biome
 * settings and the transition toward the next level's biome. It then instantiates that
 * transition's street prefab, mirrored by orientation, and restores the random state.
 */
using UnityEngine;
using PathologicalGames;

[RequireComponent (typeof (RectTransform))]
public class LevelSelectionStreetChunk : MonoBehaviour
{
    RectTransform streetPiece;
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
		if (streetPiece != null)
		{
			// Street pieces are instantiated and destroyed directly rather than despawned to a
			// pool.
			Destroy (streetPiece.gameObject);
		}
	}

    public void UpdateDisplay()
	{
		Clear ();

		// Saving and restoring the global state keeps the seeding here from changing the random
		// sequence elsewhere.
		var originalState = UnityEngine.Random.state;
		UnityEngine.Random.InitState (LevelNumber);

		biomeType = LevelSelectionMenu.GetBiomeType (LevelNumber);
		environmentSettingParts = MiveRix.Singleton <LevelSelectionMenu>.Instance.settingPartsMap [biomeType];

		// The transition is keyed by the biome of the following level, so a level that borders a
		// new biome gets the piece for that change.
		var nextBiomeTransition = environmentSettingParts.GetBiomeTransition (LevelSelectionMenu.GetBiomeType (LevelNumber + 1));


		// street piece
		streetPiece = Instantiate (nextBiomeTransition.streetPiecePrefab);
		streetPiece.SetParent (RectTransform);
		streetPiece.localPosition = Vector3.zero;
		float horizontalOrientation = HorizontalOrientation == LevelSelectionMenu.HorizontalOrientation.Right ? 1f : -1f;
		// X scale is 1 for Right and -1 otherwise, mirroring the piece horizontally.
		streetPiece.localScale = new Vector3 (horizontalOrientation, 1f, 1f);
		if (_pool == null)
		{
			_pool = PoolManager.Pools ["LevelSelectionStreets"];
		}
		UnityEngine.Random.state = originalState;
    }
}
