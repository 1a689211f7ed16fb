/*
 * Holds a fixed table of shop packs, each with an amount and a coin price, built once and shared
 * through a lazily created singleton. The private constructor adds the rows in the same order as
 * the rowIds enum and rowNames. Because of this, a row is found by casting its enum value to a
 * list index. The string lookups first parse the name into rowIds. Each row keeps two ints that
 * can also be read back as strings by column index or by column name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Google2u
{
	[Serializable]
	public class GSShopConfigRow : IGoogle2uRow
	{
		public int _Amount = 0;
		public int _PriceInCoins = 0;
		private static Dictionary<string, int> arm;
		/// <summary>
		/// Both values are parsed with the invariant culture and NumberStyles.Any; a value that
		/// fails to parse is logged and stays 0. The ID argument is not stored.
		/// </summary>
		public GSShopConfigRow(string __ID, string __Amount, string __PriceInCoins)
		{
			int parseInt_Amount;
			bool success_Amount = int.TryParse(__Amount, NumberStyles.Any, CultureInfo.InvariantCulture, out parseInt_Amount);
			if (success_Amount)
			{
				_Amount = parseInt_Amount;
			}
			else
			{
				Debug.LogError("Failed To Convert _Amount string: " + __Amount + " to int");
			}

			int parseInt_PriceInCoins;
			bool success_PriceInCoins = int.TryParse(__PriceInCoins, NumberStyles.Any, CultureInfo.InvariantCulture, out parseInt_PriceInCoins);
			if (success_PriceInCoins)
			{
				_PriceInCoins = parseInt_PriceInCoins;
			}
			else
			{
				Debug.LogError("Failed To Convert _PriceInCoins string: " + __PriceInCoins + " to int");
			}
		}
		/// <summary>
		/// Indexer property to support accessing key elements IGoogle2uRow interface style.
		/// </summary>
		public int Length { get { return 2; } }
		public string this[int i]
		{
			get
			{
				return GetStringDataByIndex(i);
			}
		}
		/// <summary>
		/// Index 0 is Amount and 1 is PriceInCoins, matching Length; any other index gives an empty
		/// string.
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			string ret = string.Empty;
			switch (index)
			{
				case (0):
				{
					ret = _Amount.ToString();
					break;
				}
				case (1):
				{
					ret = _PriceInCoins.ToString();
					break;
				}
			}

			return ret;
		}

		/// <summary>
		/// Column names are matched exactly and case-sensitively; an unknown name gives an empty
		/// string.
		/// </summary>
		public string GetStringData(string colID)
		{
			string ret = string.Empty;
			switch (colID)
			{
				case ("Amount"):
				{
					ret = _Amount.ToString();
					break;
				}
				case ("PriceInCoins"):
				{
					ret = _PriceInCoins.ToString();
					break;
				}
			}

			return ret;
		}

		/// <summary>
		/// Example: the miniLifePack row gives "{Amount : 5} {PriceInCoins : 4500} ", trailing
		/// space included.
		/// </summary>
		public override string ToString()
		{
			string ret = string.Empty;

			ret = ret + "{Amount : " + _Amount.ToString() + "} ";
			ret = ret + "{PriceInCoins : " + _PriceInCoins.ToString() + "} ";
			return ret;
		}
	}


	public sealed class GSShopConfig : IGoogle2uDB
	{

		/// <summary>
		/// Each value must equal the position of its row in Rows and its name in rowNames, because
		/// GetRow indexes the list with the cast value.
		/// </summary>
		public enum rowIds : int
		{
			coinpack_small = 0,
			coinpack_medium = 1,
			coinpack_huge = 2,
			coinpack_mega = 3,
			coinpack_supermega = 4,
			coinpack_extreme = 5,
			miniLifePack = 6,
			verySmallLifePack = 7,
			smallLifePack = 8,
			mediumLifePack = 9,
			hugeLifePack = 10,
			bigRewardBox = 11,
			giantRewardBox = 12,
			ultraRewardBox = 13,
		}
		public string[] rowNames = new string[]{
				"coinpack_small", 
				"coinpack_medium", 
				"coinpack_huge", 
				"coinpack_mega", 
				"coinpack_supermega", 
				"coinpack_extreme", 
				"miniLifePack", 
				"verySmallLifePack", 
				"smallLifePack", 
				"mediumLifePack", 
				"hugeLifePack", 
				"bigRewardBox", 
				"giantRewardBox", 
				"ultraRewardBox"		};		
		public List<GSShopConfigRow> Rows = new List<GSShopConfigRow>();

		/// <summary>
		/// The order of these Add calls defines the indexes that rowIds refers to; reordering them
		/// would make every lookup return the wrong pack.
		/// </summary>
		private GSShopConfig()
		{
			Rows.Add(new GSShopConfigRow("coinpack_small", "8000", "0"));
			Rows.Add(new GSShopConfigRow("coinpack_medium", "45000", "0"));
			Rows.Add(new GSShopConfigRow("coinpack_huge", "100000", "0"));
			Rows.Add(new GSShopConfigRow("coinpack_mega", "300000", "0"));
			Rows.Add(new GSShopConfigRow("coinpack_supermega", "600000", "0"));
			Rows.Add(new GSShopConfigRow("coinpack_extreme", "1500000", "0"));
			Rows.Add(new GSShopConfigRow("miniLifePack", "5", "4500"));
			Rows.Add(new GSShopConfigRow("verySmallLifePack", "10", "9000"));
			Rows.Add(new GSShopConfigRow("smallLifePack", "25", "20000"));
			Rows.Add(new GSShopConfigRow("mediumLifePack", "75", "55000"));
			Rows.Add(new GSShopConfigRow("hugeLifePack", "150", "95000"));
			Rows.Add(new GSShopConfigRow("bigRewardBox", "0", "5000"));
			Rows.Add(new GSShopConfigRow("giantRewardBox", "0", "20000"));
			Rows.Add(new GSShopConfigRow("ultraRewardBox", "0", "80000"));
		}
		public static GSShopConfig Instance
		{
			get
			{
				return NestedGSShopConfig.instance;
			}
		}

		/// <summary>
		/// The empty static constructor stops the runtime from creating the instance early, so the
		/// table is built on the first read of Instance.
		/// </summary>
		private class NestedGSShopConfig
		{
			static NestedGSShopConfig()
			{
			}
			internal static readonly GSShopConfig instance = new GSShopConfig();
		}

		/// <summary>
		/// The name is parsed into rowIds and used as the index, e.g. "smallLifePack" becomes 8,
		/// the row with Amount 25. An unknown name is logged and gives null.
		/// </summary>
		public IGoogle2uRow GetGenRow(string in_RowString)
		{
			IGoogle2uRow ret = null;
			try{
				ret = (IGoogle2uRow) Rows[Convert.ToInt32(Enum.Parse(typeof(rowIds),in_RowString))];
			}
			catch(ArgumentException AExecption){
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return ret;
		}
		public IGoogle2uRow GetGenRow(rowIds in_RowID)
		{
			IGoogle2uRow ret = null;
			try{
				ret = (IGoogle2uRow) Rows[(int)in_RowID];
			}
			catch(KeyNotFoundException KNFException){
				Debug.LogError(in_RowID + " not found: " + KNFException.Message);
			}
			return ret;
		}
		/// <summary>
		/// The enum value is the list index, e.g. hugeLifePack (10) returns the row with Amount 150
		/// and PriceInCoins 95000.
		/// </summary>
		public GSShopConfigRow GetRow(rowIds in_RowID)
		{
			GSShopConfigRow ret = null;
			try{
				ret = Rows[(int)in_RowID];
			}
			catch(KeyNotFoundException KNFException){
				Debug.LogError(in_RowID + " not found: " + KNFException.Message);
			}
			return ret;
		}
		public GSShopConfigRow GetRow(string in_RowString)
		{
			GSShopConfigRow ret = null;
			try{
				ret = Rows[Convert.ToInt32(Enum.Parse(typeof(rowIds),in_RowString))];
			}
			catch(ArgumentException AExecption){
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return ret;
		}

}
}
