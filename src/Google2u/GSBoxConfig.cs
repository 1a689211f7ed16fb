/*
 * Holds a fixed table of eighteen reward boxes; each row gives an open time, coin and life ranges,
 * item counts, a name key and a forced rarity, all built in code. GSBoxConfigRow parses the raw
 * text cells into typed fields and serves them back as strings by column index or name.
 * GSBoxConfig adds the rows once, in rowIds order, in a private constructor that only the lazily
 * created Instance reaches. Every lookup turns a rowIds value or name into a list index, so the
 * enum, rowNames and the order of the Add calls must stay in step.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
using UnityEngine;

namespace Google2u
{
	[Serializable]
	public class GSBoxConfigRow : IGoogle2uRow
	{
		public Int32 _OpenTimeSeconds;
		public Int32 _CoinsMin;
		public Int32 _CoinsMax;
		/// <summary>
		/// Lower bounds may be negative in the table: Small has -2 here, and the parse keeps the
		/// sign.
		/// </summary>
		public Int32 _LifesMin;
		public Int32 _LifesMax;
		public Int32 _ItemAmount;
		public Int32 _ItemTotalCount;
		public Int32 _MaxNewItemsMin;
		public Int32 _MaxNewItems;
		public String _NameKey;
		public String _ForceRarity;

		/// <summary>
		/// Every numeric cell is parsed the same way. TryParse with the invariant culture and
		/// NumberStyles.Any accepts signs, thousands separators and surrounding spaces, so "-4"
		/// gives -4 and "100,000" would give 100000. A cell that fails, such as "1.5" or an empty
		/// string, logs an error naming the field and leaves it at 0. The later cells are still
		/// parsed.
		/// </summary>
		public GSBoxConfigRow(string __ID, string __OpenTimeSeconds, string __CoinsMin, string __CoinsMax, string __LifesMin, string __LifesMax, string __ItemAmount, string __ItemTotalCount, string __MaxNewItemsMin, string __MaxNewItems, string __NameKey, string __ForceRarity)
		{
		Int32 __OpenTimeSeconds_Test;
		if (Int32.TryParse(__OpenTimeSeconds, NumberStyles.Any, CultureInfo.InvariantCulture, out __OpenTimeSeconds_Test))
		{
		_OpenTimeSeconds = __OpenTimeSeconds_Test;
		}
		else
		{
		Debug.LogError("Failed To Convert _OpenTimeSeconds string: " + __OpenTimeSeconds + " to int");
		}
		Int32 __CoinsMin_Test;
		if (Int32.TryParse(__CoinsMin, NumberStyles.Any, CultureInfo.InvariantCulture, out __CoinsMin_Test))
		{
		_CoinsMin = __CoinsMin_Test;
		}
		else
		{
		Debug.LogError("Failed To Convert _CoinsMin string: " + __CoinsMin + " to int");
		}
		Int32 __CoinsMax_Test;
		if (Int32.TryParse(__CoinsMax, NumberStyles.Any, CultureInfo.InvariantCulture, out __CoinsMax_Test))
		{
		_CoinsMax = __CoinsMax_Test;
		}
		else
		{
		Debug.LogError("Failed To Convert _CoinsMax string: " + __CoinsMax + " to int");
		}
		Int32 __LifesMin_Test;
		if (Int32.TryParse(__LifesMin, NumberStyles.Any, CultureInfo.InvariantCulture, out __LifesMin_Test))
		{
		_LifesMin = __LifesMin_Test;
		}
		else
		{
		Debug.LogError("Failed To Convert _LifesMin string: " + __LifesMin + " to int");
		}
		Int32 __LifesMax_Test;
		if (Int32.TryParse(__LifesMax, NumberStyles.Any, CultureInfo.InvariantCulture, out __LifesMax_Test))
		{
		_LifesMax = __LifesMax_Test;
		}
		else
		{
		Debug.LogError("Failed To Convert _LifesMax string: " + __LifesMax + " to int");
		}
		Int32 __ItemAmount_Test;
		if (Int32.TryParse(__ItemAmount, NumberStyles.Any, CultureInfo.InvariantCulture, out __ItemAmount_Test))
		{
		_ItemAmount = __ItemAmount_Test;
		}
		else
		{
		Debug.LogError("Failed To Convert _ItemAmount string: " + __ItemAmount + " to int");
		}
		Int32 __ItemTotalCount_Test;
		if (Int32.TryParse(__ItemTotalCount, NumberStyles.Any, CultureInfo.InvariantCulture, out __ItemTotalCount_Test))
		{
		_ItemTotalCount = __ItemTotalCount_Test;
		}
		else
		{
		Debug.LogError("Failed To Convert _ItemTotalCount string: " + __ItemTotalCount + " to int");
		}
		Int32 __MaxNewItemsMin_Test;
		if (Int32.TryParse(__MaxNewItemsMin, NumberStyles.Any, CultureInfo.InvariantCulture, out __MaxNewItemsMin_Test))
		{
		_MaxNewItemsMin = __MaxNewItemsMin_Test;
		}
		else
		{
		Debug.LogError("Failed To Convert _MaxNewItemsMin string: " + __MaxNewItemsMin + " to int");
		}
		Int32 __MaxNewItems_Test;
		if (Int32.TryParse(__MaxNewItems, NumberStyles.Any, CultureInfo.InvariantCulture, out __MaxNewItems_Test))
		{
		_MaxNewItems = __MaxNewItems_Test;
		}
		else
		{
		Debug.LogError("Failed To Convert _MaxNewItems string: " + __MaxNewItems + " to int");
		}
		// Text columns are trimmed, not parsed, so " Rare " would be stored as "Rare".
		_NameKey = __NameKey.Trim();
		_ForceRarity = __ForceRarity.Trim();}
		static Dictionary<string, int> _Properties = null;
		public int Length
		{
			get
			{
				return 11;
			}
		}
		public string this[int i]
		{
			get
			{
				return GetStringDataByIndex(i);
			}
		}
		/// <summary>
		/// Indices follow field order: 0 is the open time, 1 to 4 the coin and life bounds, 5 to 8
		/// the item counts, 9 the name key and 10 the forced rarity. For Big, index 0 yields
		/// "43200". Any index outside 0–10 yields an empty string.
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			string value = string.Empty;
			switch (index)
			{
				case 0:
					value = _OpenTimeSeconds.ToString();
					break;
				case 1:
					value = _CoinsMin.ToString();
					break;
				case 2:
					value = _CoinsMax.ToString();
					break;
				case 3:
					value = _LifesMin.ToString();
					break;
				case 4:
					value = _LifesMax.ToString();
					break;
				case 5:
					value = _ItemAmount.ToString();
					break;
				case 6:
					value = _ItemTotalCount.ToString();
					break;
				case 7:
					value = _MaxNewItemsMin.ToString();
					break;
				case 8:
					value = _MaxNewItems.ToString();
					break;
				case 9:
					value = _NameKey.ToString();
					break;
				case 10:
					value = _ForceRarity.ToString();
					break;
			}
			return value;
		}
		/// <summary>
		/// Keys are the column names without the underscore, compared exactly. "CoinsMax" works,
		/// but "coinsmax" or any unknown name returns an empty string.
		/// </summary>
		public string GetStringData(string colID)
		{
			string value = string.Empty;
			switch (colID)
			{
				case "OpenTimeSeconds":
					value = _OpenTimeSeconds.ToString();
					break;
				case "CoinsMin":
					value = _CoinsMin.ToString();
					break;
				case "CoinsMax":
					value = _CoinsMax.ToString();
					break;
				case "LifesMin":
					value = _LifesMin.ToString();
					break;
				case "LifesMax":
					value = _LifesMax.ToString();
					break;
				case "ItemAmount":
					value = _ItemAmount.ToString();
					break;
				case "ItemTotalCount":
					value = _ItemTotalCount.ToString();
					break;
				case "MaxNewItemsMin":
					value = _MaxNewItemsMin.ToString();
					break;
				case "MaxNewItems":
					value = _MaxNewItems.ToString();
					break;
				case "NameKey":
					value = _NameKey.ToString();
					break;
				case "ForceRarity":
					value = _ForceRarity.ToString();
					break;
			}
			return value;
		}
		/// <summary>
		/// Emits one "{Name : value} " chunk per column in index order, each with a trailing space.
		/// </summary>
		public override string ToString()
		{
			string value = string.Empty;
			value += "{OpenTimeSeconds : " + _OpenTimeSeconds.ToString() + "} ";
			value += "{CoinsMin : " + _CoinsMin.ToString() + "} ";
			value += "{CoinsMax : " + _CoinsMax.ToString() + "} ";
			value += "{LifesMin : " + _LifesMin.ToString() + "} ";
			value += "{LifesMax : " + _LifesMax.ToString() + "} ";
			value += "{ItemAmount : " + _ItemAmount.ToString() + "} ";
			value += "{ItemTotalCount : " + _ItemTotalCount.ToString() + "} ";
			value += "{MaxNewItemsMin : " + _MaxNewItemsMin.ToString() + "} ";
			value += "{MaxNewItems : " + _MaxNewItems.ToString() + "} ";
			value += "{NameKey : " + _NameKey.ToString() + "} ";
			value += "{ForceRarity : " + _ForceRarity.ToString() + "} ";
			return value;
		}
	}
} //end namespace Google2u

namespace Google2u
{
	public sealed class GSBoxConfig : IGoogle2uDB
	{
		/// <summary>
		/// Each value is the row's position in Rows, so Giant = 4 reads the fifth Add call.
		/// </summary>
		public enum rowIds
		{
			Tutorial = 0,
			Small = 1,
			Normal = 2,
			Big = 3,
			Giant = 4,
			Ultra = 5,
			Diamond = 6,
			Free = 7,
			Slotmachine_1 = 8,
			Slotmachine_2 = 9,
			Slotmachine_3 = 10,
			Slotmachine_4 = 11,
			Slotmachine_5 = 12,
			FriendReward1 = 13,
			FriendReward2 = 14,
			FriendReward3 = 15,
			FreeAd1 = 16,
			FreeAd2 = 17,
		}
		public string[] rowNames =
		{
			"Tutorial",
			"Small",
			"Normal",
			"Big",
			"Giant",
			"Ultra",
			"Diamond",
			"Free",
			"Slotmachine_1",
			"Slotmachine_2",
			"Slotmachine_3",
			"Slotmachine_4",
			"Slotmachine_5",
			"FriendReward1",
			"FriendReward2",
			"FriendReward3",
			"FreeAd1",
			"FreeAd2",
		};
		public List<GSBoxConfigRow> Rows = new List<GSBoxConfigRow>();
		/// <summary>
		/// Rows are added in enum order. Open times for Small to Giant are 10800, 21600, 43200 and
		/// 64800, so Giant's is six times Small's; every other row uses 0. ForceRarity goes from
		/// "Normal" through "Rare" and "Epic" to "Legendary" at Ultra, and the rows after Ultra
		/// return to "Normal".
		/// </summary>
		private GSBoxConfig()
		{
			Rows.Add(new GSBoxConfigRow(		"Tutorial",
				"0",
				"0",
				"0",
				"0",
				"0",
				"0",
				"0",
				"0",
				"0",
				"Menu.Label.Chest.Tutorial",
				"Normal"
			));

			// Small mixes signs: LifesMin -2 with LifesMax 1, and MaxNewItemsMin -4 with
			// MaxNewItems 1. Both negatives are stored as negative ints.
			Rows.Add(new GSBoxConfigRow(		"Small",
				"10800",
				"100",
				"200",
				"-2",
				"1",
				"2",
				"3",
				"-4",
				"1",
				"Menu.Label.Chest.Small",
				"Normal"
			));

			Rows.Add(new GSBoxConfigRow(		"Normal",
				"21600",
				"200",
				"300",
				"0",
				"1",
				"3",
				"8",
				"-3",
				"1",
				"Menu.Label.Chest.Normal",
				"Normal"
			));

			Rows.Add(new GSBoxConfigRow(		"Big",
				"43200",
				"300",
				"400",
				"1",
				"1",
				"4",
				"35",
				"-2",
				"1",
				"Menu.Label.Chest.Big",
				"Rare"
			));

			Rows.Add(new GSBoxConfigRow(		"Giant",
				"64800",
				"800",
				"1200",
				"5",
				"5",
				"7",
				"150",
				"2",
				"2",
				"Menu.Label.Chest.Giant",
				"Epic"
			));

			Rows.Add(new GSBoxConfigRow(		"Ultra",
				"0",
				"1700",
				"2300",
				"10",
				"10",
				"14",
				"750",
				"3",
				"3",
				"Menu.Label.Chest.Ultra",
				"Legendary"
			));

			Rows.Add(new GSBoxConfigRow(		"Diamond",
				"0",
				"100",
				"200",
				"-2",
				"1",
				"2",
				"5",
				"-4",
				"1",
				"",
				"Normal"
			));

			Rows.Add(new GSBoxConfigRow(		"Free",
				"0",
				"50",
				"100",
				"-8",
				"1",
				"1",
				"1",
				"-6",
				"1",
				"",
				"Normal"
			));

			// The five slot machine rows differ only in coins, and min equals max in each (5, 100,
			// 250, 1000, 100000). Their life and item columns are all 0, and 100000 fits easily in
			// Int32.
			Rows.Add(new GSBoxConfigRow(		"Slotmachine_1",
				"0",
				"5",
				"5",
				"0",
				"0",
				"0",
				"0",
				"0",
				"0",
				"",
				"Normal"
			));

			Rows.Add(new GSBoxConfigRow(		"Slotmachine_2",
				"0",
				"100",
				"100",
				"0",
				"0",
				"0",
				"0",
				"0",
				"0",
				"",
				"Normal"
			));

			Rows.Add(new GSBoxConfigRow(		"Slotmachine_3",
				"0",
				"250",
				"250",
				"0",
				"0",
				"0",
				"0",
				"0",
				"0",
				"",
				"Normal"
			));

			Rows.Add(new GSBoxConfigRow(		"Slotmachine_4",
				"0",
				"1000",
				"1000",
				"0",
				"0",
				"0",
				"0",
				"0",
				"0",
				"",
				"Normal"
			));

			Rows.Add(new GSBoxConfigRow(		"Slotmachine_5",
				"0",
				"100000",
				"100000",
				"0",
				"0",
				"0",
				"0",
				"0",
				"0",
				"",
				"Normal"
			));

			// Among the friend rewards, only FriendReward2 has nonzero lives (1 to 1), and only
			// FriendReward3 has nonzero item amounts (1 and 3).
			Rows.Add(new GSBoxConfigRow(		"FriendReward1",
				"0",
				"400",
				"600",
				"0",
				"0",
				"0",
				"0",
				"0",
				"1",
				"",
				"Normal"
			));

			Rows.Add(new GSBoxConfigRow(		"FriendReward2",
				"0",
				"50",
				"150",
				"1",
				"1",
				"0",
				"0",
				"0",
				"1",
				"",
				"Normal"
			));

			Rows.Add(new GSBoxConfigRow(		"FriendReward3",
				"0",
				"50",
				"150",
				"0",
				"0",
				"1",
				"3",
				"0",
				"1",
				"",
				"Normal"
			));

			Rows.Add(new GSBoxConfigRow(		"FreeAd1",
				"0",
				"50",
				"150",
				"0",
				"0",
				"0",
				"0",
				"0",
				"0",
				"",
				"Normal"
			));

			// Like Tutorial, FreeAd2 has both coin bounds at 0. Unlike Tutorial, it sets
			// ItemAmount and ItemTotalCount to 1.
			Rows.Add(new GSBoxConfigRow(		"FreeAd2",
				"0",
				"0",
				"0",
				"0",
				"0",
				"1",
				"1",
				"-6",
				"1",
				"",
				"Normal"
			));

		}

		/// <summary>
		/// The empty static constructor stops the runtime from running this initialiser ahead of
		/// time. The config is therefore built on the first read of Instance and, under the
		/// runtime's type-initialisation rules, exactly once.
		/// </summary>
		class NestedGSBoxConfig
		{
			static NestedGSBoxConfig() { }
			internal static readonly GSBoxConfig instance = new GSBoxConfig();
		}

		public static GSBoxConfig Instance {
			get { return NestedGSBoxConfig.instance; }
		}
		/// <summary>
		/// Enum.Parse turns "Big" into 3 and returns Rows[3]. Matching is case-sensitive, so "big"
		/// fails. Unknown names, null, and numeric strings past the table such as "30" (also an
		/// ArgumentException subtype) are logged and return null.
		/// </summary>
		public IGoogle2uRow GetGenRow(string in_RowString)
		{
			IGoogle2uRow value = null;
			try {
				value = Rows[(int)Enum.Parse(typeof(rowIds),in_RowString)];
			}
			catch (ArgumentException)
			{
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return value;
		}
		/// <summary>
		/// Casts the enum to its integer, indexes Rows directly, and hands back the row as the
		/// shared interface.
		/// </summary>
		public IGoogle2uRow GetGenRow(rowIds in_RowID)
		{
			IGoogle2uRow value = null;
			try {
				value = Rows[(int)in_RowID];
			}
			catch (KeyNotFoundException exception)
			{
				Debug.LogError(in_RowID + " not found: " + exception.Message);
			}
			return value;
		}
		/// <summary>
		/// Same direct index as the enum GetGenRow, but typed as GSBoxConfigRow so fields such as
		/// _CoinsMax need no cast.
		/// </summary>
		public GSBoxConfigRow GetRow(rowIds in_RowID)
		{
			GSBoxConfigRow value = null;
			try {
				value = Rows[(int)in_RowID];
			}
			catch (KeyNotFoundException exception)
			{
				Debug.LogError(in_RowID + " not found: " + exception.Message);
			}
			return value;
		}
		/// <summary>
		/// Typed counterpart of the string GetGenRow, with the same parsing and the same null for
		/// names it cannot resolve.
		/// </summary>
		public GSBoxConfigRow GetRow(string in_RowString)
		{
			GSBoxConfigRow value = null;
			try {
				value = Rows[(int)Enum.Parse(typeof(rowIds), in_RowString)];
			}
			catch (ArgumentException)
			{
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return value;
		}
	}
} //end namespace Google2u
