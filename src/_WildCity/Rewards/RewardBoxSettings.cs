/*
 * Keeps an inspector-edited map from box config row ids to sprites and looks up the sprite for a
 * given box type.
 */
using Google2u;
using MiveRix;
using UnityEngine;
using AdvancedInspector;
using System.Linq;
using _WildCity.Rewards;

namespace _WildCity.Rewards
{
	public class RewardBoxSettings: ScriptableSingleton<RewardBoxSettings>
	{
		[System.Serializable]
		class RewadBoxSpriteDictionary : UDictionary<GSBoxConfig.rowIds, Sprite> {}

		[SerializeField, Inspect]
		RewadBoxSpriteDictionary _rewardBoxSprites = new RewadBoxSpriteDictionary();

		public Sprite GetRewardBoxSprite(GSBoxConfig.rowIds type)
		{
			if (_rewardBoxSprites.ContainsKey(type))
				return _rewardBoxSprites[type];

			// An unmapped type falls back to the first sprite in the map, or null if the map is
			// empty.
			return _rewardBoxSprites.Values.FirstOrDefault();
		}
	}
}
