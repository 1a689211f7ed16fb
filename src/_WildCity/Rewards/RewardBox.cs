using System;
using System.Collections.Generic;
using Google2u;
using UnityEngine;

namespace _WildCity.Rewards
{
	/// <summary>
	/// A reward box with its content drawn by RewardBoxFactory. Boxes in the slots are saved as JSON,
	/// so the unlock state is kept in plain fields.
	/// </summary>
	[Serializable]
	public class RewardBox
	{
		/// <summary>
		/// What a box of this type can hold, as display text.
		/// </summary>
		public class PossibleContent
		{
			public string Coins;
			public string Lifes;
			public string Items;
			public string Rarity;
		}

		public GSBoxConfig.rowIds BoxType;
		public string NameKey;
		public bool IsEmptyBox;
		/// <summary>
		/// Seconds the box takes to unlock once selected.
		/// </summary>
		public int TotalOpenTime;
		public int Coins;
		public int Lifes;
		public List<RewardBoxFactory.ItemHolder> Items = new List<RewardBoxFactory.ItemHolder>();
		public bool ShowRewardAnimationDelay;

		[SerializeField] bool _isUnlocked;
		/// <summary>
		/// DateTime.ToBinary of the moment the unlock ends; 0 while no unlock was started.
		/// </summary>
		[SerializeField] long _unlockFinishTime;

		/// <summary>
		/// A new instance each time, so every slot holds its own empty box.
		/// </summary>
		public static RewardBox Empty
		{
			get { return new RewardBox { IsEmptyBox = true }; }
		}

		/// <summary>
		/// Unlocked boxes can be opened: their unlock time has run out, or they were unlocked at once.
		/// </summary>
		public bool IsUnlocked
		{
			get { return _isUnlocked || (_unlockFinishTime != 0 && TimeRemaining <= 0f); }
			set { _isUnlocked = value; }
		}

		/// <summary>
		/// True from the start of the unlock on, also once the time has run out, so a countdown sees it
		/// reach zero.
		/// </summary>
		public bool IsUnlocking
		{
			get { return _unlockFinishTime != 0 && !_isUnlocked; }
		}

		public float TimeRemaining
		{
			get
			{
				if (_unlockFinishTime == 0)
					return TotalOpenTime;
				return Mathf.Max(0f, (float)DateTime.FromBinary(_unlockFinishTime).Subtract(DateTime.Now).TotalSeconds);
			}
		}

		public void StartUnlocking()
		{
			_unlockFinishTime = DateTime.Now.AddSeconds(TotalOpenTime).ToBinary();
		}

		public PossibleContent GetPossibleContent()
		{
			GSBoxConfigRow row = GSBoxConfig.Instance.GetRow(BoxType);
			PossibleContent content = new PossibleContent();
			content.Coins = RangeText(row._CoinsMin, row._CoinsMax);
			// A negative minimum is a chance of no lives at all.
			content.Lifes = RangeText(Mathf.Max(0, row._LifesMin), row._LifesMax);
			content.Items = row._ItemTotalCount.ToString();
			content.Rarity = row._ForceRarity;
			return content;
		}

		static string RangeText(int min, int max)
		{
			return min == max ? min.ToString() : min + " - " + max;
		}
	}
}
