using System;
using System.Collections.Generic;
using CloudOnce;
using CloudOnce.Internal.Utils;
using MiveRix;
using UnityEngine;

namespace _WildCity.Rewards
{
	/// <summary>
	/// The player's box slots, kept in CloudVariables.RewardBoxes. One box unlocks at a time; opening
	/// a box, from a slot or straight from the shop, free or power-up box, hands its content to
	/// PlayerInventory.
	/// </summary>
	public class RewardBoxesInventory
	{
		const int SlotCount = 4;

		[Serializable]
		class Slots
		{
			public List<RewardBox> Boxes = new List<RewardBox>();
		}

		static RewardBoxesInventory _instance;

		public static RewardBoxesInventory Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new RewardBoxesInventory();
					_instance.Load();
					// The cloud data is handed over with the inventory's.
					PlayerInventory.Loaded += _instance.Load;
				}
				return _instance;
			}
		}

		public event Action BoxOpenedFromInventory;

		public List<RewardBox> RewardBoxes = new List<RewardBox>();

		/// <summary>
		/// The slot whose unlock time is running, or -1.
		/// </summary>
		public int SelectedBoxIndex
		{
			get { return RewardBoxes.FindIndex(b => b.IsUnlocking && !b.IsUnlocked); }
		}

		public bool IsUnlockInProgress
		{
			get { return SelectedBoxIndex >= 0; }
		}

		public bool IsEmpty
		{
			get { return RewardBoxes.TrueForAll(b => b.IsEmptyBox); }
		}

		void Load()
		{
			RewardBoxes = string.IsNullOrEmpty(CloudVariables.RewardBoxes)
				? new List<RewardBox>()
				: JsonUtility.FromJson<Slots>(CloudOnceUtils.FromBase64StringToString(CloudVariables.RewardBoxes)).Boxes;
			while (RewardBoxes.Count < SlotCount)
				RewardBoxes.Add(RewardBox.Empty);
		}

		public void Save()
		{
			Slots slots = new Slots();
			slots.Boxes = RewardBoxes;
			CloudVariables.RewardBoxes = CloudOnceUtils.ToBase64String(JsonUtility.ToJson(slots));
			// As in PlayerInventory.Save: the slots are written even when no CloudManager exists yet.
			if (Singleton<CloudManager>.Instance != null)
				Singleton<CloudManager>.Instance.Save();
		}

		/// <summary>
		/// Puts the box into the first empty slot; false when every slot is taken.
		/// </summary>
		public bool AddBoxToInventory(RewardBox box)
		{
			int slot = RewardBoxes.FindIndex(b => b.IsEmptyBox);
			if (slot < 0)
				return false;

			RewardBoxes[slot] = box;
			Save();
			return true;
		}

		/// <summary>
		/// Starts unlocking the box in this slot, unless another box is unlocking.
		/// </summary>
		public void SelectBox(int index)
		{
			if (IsUnlockInProgress)
				return;

			RewardBox box = RewardBoxes[index];
			box.StartUnlocking();
			Save();
			Singleton<TutorialManager>.Instance.CheckNotificationPopupStartUnlockingBox(box);
			Singleton<LocalNotificationsManager>.Instance.NormalChestOpen(DateTime.Now.AddSeconds(box.TimeRemaining));
		}

		/// <summary>
		/// Grants the box's coins, lives and cards. index is the box's slot, which is emptied, or -1
		/// for a box that was never in a slot. There is no opening animation here, so
		/// rewardUnlockedCallback runs right away.
		/// </summary>
		public void OpenBox(RewardBox box, bool showOpening = true, int index = -1, Action rewardUnlockedCallback = null)
		{
			string source = box.BoxType.ToString();
			PlayerInventory.AddCoins(box.Coins, false, source, true);
			PlayerInventory.AddLifes(box.Lifes, source);
			foreach (RewardBoxFactory.ItemHolder item in box.Items)
			{
				if (item.IsAnimal)
					PlayerInventory.AddAnimal(item.Animal, item.Amount);
				else
					PlayerInventory.AddPowerup(item.Powerup, item.Amount);
			}

			if (index >= 0)
			{
				RewardBoxes[index] = RewardBox.Empty;
				Save();
				if (BoxOpenedFromInventory != null)
					BoxOpenedFromInventory();
			}

			Singleton<TutorialManager>.Instance.BoxOpened();
			if (rewardUnlockedCallback != null)
				rewardUnlockedCallback();
		}
	}
}
