using System;
using System.Collections.Generic;
using Google2u;
using UnityEngine;
using _WildCity.Data;

using Random = UnityEngine.Random;

namespace _WildCity.Rewards
{
	/// <summary>
	/// Builds reward boxes from their GSBoxConfig row: coins and lives between the row's min and max,
	/// and ItemTotalCount cards spread over ItemAmount different animals and power-ups.
	/// </summary>
	public static class RewardBoxFactory
	{
		/// <summary>
		/// One animal or power-up in a box, with the number of cards it brings.
		/// </summary>
		[Serializable]
		public class ItemHolder
		{
			public bool IsAnimal;
			public AnimalType Animal;
			public PowerupType Powerup;
			public int Amount;
		}

		/// <summary>
		/// overrideOpenTime replaces the row's open time (seconds) when above 0.
		/// </summary>
		public static RewardBox CreateGenericRewardBox(string boxRowName, int overrideOpenTime = 0, bool _showRewardAnimationDelay = false)
		{
			GSBoxConfig.rowIds boxType = (GSBoxConfig.rowIds)Enum.Parse(typeof(GSBoxConfig.rowIds), boxRowName);
			GSBoxConfigRow row = GSBoxConfig.Instance.GetRow(boxType);
			RewardBox box = CreateBox(boxType, row, row);
			box.TotalOpenTime = overrideOpenTime > 0 ? overrideOpenTime : row._OpenTimeSeconds;
			box.ShowRewardAnimationDelay = _showRewardAnimationDelay;
			return box;
		}

		/// <summary>
		/// A Tutorial box (name and open time of the Tutorial row) holding the content of the named row.
		/// </summary>
		public static RewardBox CreateTutorialBox(string boxRowName)
		{
			GSBoxConfigRow row = GSBoxConfig.Instance.GetRow(GSBoxConfig.rowIds.Tutorial);
			RewardBox box = CreateBox(GSBoxConfig.rowIds.Tutorial, row, GSBoxConfig.Instance.GetRow(boxRowName));
			box.TotalOpenTime = row._OpenTimeSeconds;
			return box;
		}

		static RewardBox CreateBox(GSBoxConfig.rowIds boxType, GSBoxConfigRow row, GSBoxConfigRow content)
		{
			RewardBox box = new RewardBox();
			box.BoxType = boxType;
			box.NameKey = row._NameKey;
			box.Coins = Random.Range(content._CoinsMin, content._CoinsMax + 1);
			// Negative minimums are the chance of getting none.
			box.Lifes = Mathf.Max(0, Random.Range(content._LifesMin, content._LifesMax + 1));
			int maxNewItems = Mathf.Max(0, Random.Range(content._MaxNewItemsMin, content._MaxNewItems + 1));
			box.Items = DrawItems(content._ItemAmount, content._ItemTotalCount, maxNewItems, content._ForceRarity);
			return box;
		}

		/// <summary>
		/// Picks itemAmount different items that are not at max level, at most maxNewItems of them not
		/// owned yet. The first has the box's guaranteed rarity, the others a rarity drawn by the
		/// GSRarityConfig odds; with nothing of that rarity left, any allowed item is taken. Every
		/// item gets one card and the rest of the cards go to random items.
		/// </summary>
		static List<ItemHolder> DrawItems(int itemAmount, int cards, int maxNewItems, string forceRarity)
		{
			List<ItemHolder> candidates = new List<ItemHolder>();
			foreach (AnimalType animal in PlayerInventory.AllAnimalTypes)
				candidates.Add(new ItemHolder { IsAnimal = true, Animal = animal });
			foreach (PowerupType powerup in PlayerInventory.AllPowerupTypes)
				candidates.Add(new ItemHolder { Powerup = powerup });

			List<ItemHolder> items = new List<ItemHolder>();
			int newItems = 0;
			for (int i = 0; i < itemAmount; i++)
			{
				List<ItemHolder> allowed = candidates.FindAll(h => !GetInfo(h).IsMaxLevel && (newItems < maxNewItems || PlayerInventory.IsUnlockedItem(h)));
				if (allowed.Count == 0)
					break;

				string rarity = i == 0 && forceRarity != Rareness.Normal.ToString() ? forceRarity : DrawRarity();
				List<ItemHolder> ofRarity = allowed.FindAll(h => GetRarity(h) == rarity);
				if (ofRarity.Count > 0)
					allowed = ofRarity;

				ItemHolder item = allowed[Random.Range(0, allowed.Count)];
				if (!PlayerInventory.IsUnlockedItem(item))
					newItems++;
				candidates.Remove(item);
				item.Amount = 1;
				items.Add(item);
			}

			for (int card = items.Count; card < cards && items.Count > 0; card++)
				items[Random.Range(0, items.Count)].Amount++;

			return items;
		}

		static string DrawRarity()
		{
			float roll = Random.value;
			foreach (GSRarityConfigRow row in GSRarityConfig.Instance.Rows)
			{
				roll -= row._Probability;
				if (roll < 0f)
					return row._Rarerity;
			}
			return GSRarityConfig.Instance.Rows[0]._Rarerity;
		}

		static string GetRarity(ItemHolder item)
		{
			if (item.IsAnimal)
				return GSAnimalConfig.Instance.GetRow(item.Animal.ToString())._Rarity;
			return GSPowerupConfig.Instance.GetRow(item.Powerup.ToString())._Rarity;
		}

		static PlayerInventory.ItemLevelInfo GetInfo(ItemHolder item)
		{
			if (item.IsAnimal)
				return PlayerInventory.GetAnimalInfo(item.Animal);
			return PlayerInventory.GetPowerupInfo(item.Powerup);
		}
	}
}
