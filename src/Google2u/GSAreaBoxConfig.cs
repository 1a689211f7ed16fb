/*
 * Holds a fixed table of twenty area boxes, each pairing a level threshold with a box type name,
 * built entirely in code. GSAreaBoxConfigRow turns raw text cells into typed fields and serves
 * them back as strings by column index or column name. GSAreaBoxConfig fills Rows once, in rowIds
 * order, inside a private constructor reached only through the lazily created Instance. Lookups
 * turn a rowIds value or its name into a list index, so the enum, rowNames and the order of the
 * Add calls must stay aligned.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
using UnityEngine;

namespace Google2u
{
	[Serializable]
	public class GSAreaBoxConfigRow : IGoogle2uRow
	{
		public Int32 _UnlockAfterLevel;
		public String _BoxType;

		/// <summary>
		/// Parses the level with the invariant culture and NumberStyles.Any, so "6" becomes 6 and
		/// "1,000" would become 1000. On failure it logs an error and the field keeps its default
		/// of 0. The box type is stored trimmed.
		/// </summary>
		public GSAreaBoxConfigRow(string __ID, string __UnlockAfterLevel, string __BoxType)
		{
		Int32 __UnlockAfterLevel_Test;
		if (Int32.TryParse(__UnlockAfterLevel, NumberStyles.Any, CultureInfo.InvariantCulture, out __UnlockAfterLevel_Test))
		{
		_UnlockAfterLevel = __UnlockAfterLevel_Test;
		}
		else
		{
		Debug.LogError("Failed To Convert _UnlockAfterLevel string: " + __UnlockAfterLevel + " to int");
		}
		_BoxType = __BoxType.Trim();}
		static Dictionary<string, int> _Properties = null;
		public int Length
		{
			get
			{
				return 2;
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
		/// Column 0 is the level and column 1 the box type; any other index yields an empty string
		/// rather than throwing.
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			string value = string.Empty;
			switch (index)
			{
				case 0:
					value = _UnlockAfterLevel.ToString();
					break;
				case 1:
					value = _BoxType.ToString();
					break;
			}
			return value;
		}
		/// <summary>
		/// Names drop the leading underscore and are matched exactly; an unknown name returns an
		/// empty string.
		/// </summary>
		public string GetStringData(string colID)
		{
			string value = string.Empty;
			switch (colID)
			{
				case "UnlockAfterLevel":
					value = _UnlockAfterLevel.ToString();
					break;
				case "BoxType":
					value = _BoxType.ToString();
					break;
			}
			return value;
		}
		public override string ToString()
		{
			string value = string.Empty;
			value += "{UnlockAfterLevel : " + _UnlockAfterLevel.ToString() + "} ";
			value += "{BoxType : " + _BoxType.ToString() + "} ";
			return value;
		}
	}
} //end namespace Google2u

namespace Google2u
{
	public sealed class GSAreaBoxConfig : IGoogle2uDB
	{
		public enum rowIds
		{
			Box0 = 0,
			Box1 = 1,
			Box2 = 2,
			Box3 = 3,
			Box4 = 4,
			Box5 = 5,
			Box6 = 6,
			Box7 = 7,
			Box8 = 8,
			Box9 = 9,
			Box10 = 10,
			Box11 = 11,
			Box12 = 12,
			Box13 = 13,
			Box14 = 14,
			Box15 = 15,
			Box16 = 16,
			Box17 = 17,
			Box18 = 18,
			Box19 = 19,
		}
		public string[] rowNames =
		{
			"Box0",
			"Box1",
			"Box2",
			"Box3",
			"Box4",
			"Box5",
			"Box6",
			"Box7",
			"Box8",
			"Box9",
			"Box10",
			"Box11",
			"Box12",
			"Box13",
			"Box14",
			"Box15",
			"Box16",
			"Box17",
			"Box18",
			"Box19",
		};
		/// <summary>
		/// A row's position here is its id: Rows[3] is Box3, with threshold 19 and type "Big".
		/// </summary>
		public List<GSAreaBoxConfigRow> Rows = new List<GSAreaBoxConfigRow>();
		/// <summary>
		/// Thresholds rise by five from Box1 (9, 14, … 99). Box3, Box7, Box11 and Box15 are "Big",
		/// Box19 is "Giant" and the rest are "Normal"; these strings match names in
		/// GSBoxConfig.rowIds.
		/// </summary>
		private GSAreaBoxConfig()
		{
			Rows.Add(new GSAreaBoxConfigRow(		"Box0",
				"6",
				"Normal"
			));

			Rows.Add(new GSAreaBoxConfigRow(		"Box1",
				"9",
				"Normal"
			));

			Rows.Add(new GSAreaBoxConfigRow(		"Box2",
				"14",
				"Normal"
			));

			Rows.Add(new GSAreaBoxConfigRow(		"Box3",
				"19",
				"Big"
			));

			Rows.Add(new GSAreaBoxConfigRow(		"Box4",
				"24",
				"Normal"
			));

			Rows.Add(new GSAreaBoxConfigRow(		"Box5",
				"29",
				"Normal"
			));

			Rows.Add(new GSAreaBoxConfigRow(		"Box6",
				"34",
				"Normal"
			));

			Rows.Add(new GSAreaBoxConfigRow(		"Box7",
				"39",
				"Big"
			));

			Rows.Add(new GSAreaBoxConfigRow(		"Box8",
				"44",
				"Normal"
			));

			Rows.Add(new GSAreaBoxConfigRow(		"Box9",
				"49",
				"Normal"
			));

			Rows.Add(new GSAreaBoxConfigRow(		"Box10",
				"54",
				"Normal"
			));

			Rows.Add(new GSAreaBoxConfigRow(		"Box11",
				"59",
				"Big"
			));

			Rows.Add(new GSAreaBoxConfigRow(		"Box12",
				"64",
				"Normal"
			));

			Rows.Add(new GSAreaBoxConfigRow(		"Box13",
				"69",
				"Normal"
			));

			Rows.Add(new GSAreaBoxConfigRow(		"Box14",
				"74",
				"Normal"
			));

			Rows.Add(new GSAreaBoxConfigRow(		"Box15",
				"79",
				"Big"
			));

			Rows.Add(new GSAreaBoxConfigRow(		"Box16",
				"84",
				"Normal"
			));

			Rows.Add(new GSAreaBoxConfigRow(		"Box17",
				"89",
				"Normal"
			));

			Rows.Add(new GSAreaBoxConfigRow(		"Box18",
				"94",
				"Normal"
			));

			Rows.Add(new GSAreaBoxConfigRow(		"Box19",
				"99",
				"Giant"
			));

		}

		/// <summary>
		/// The explicit static constructor stops the runtime from initialising this holder early,
		/// so the table is built on the first read of Instance, and only once.
		/// </summary>
		class NestedGSAreaBoxConfig
		{
			static NestedGSAreaBoxConfig() { }
			internal static readonly GSAreaBoxConfig instance = new GSAreaBoxConfig();
		}

		public static GSAreaBoxConfig Instance {
			get { return NestedGSAreaBoxConfig.instance; }
		}
		/// <summary>
		/// Enum.Parse maps "Box4" to 4 and returns Rows[4]. An unknown name, null, or a numeric
		/// string past the table such as "25" (its out-of-range list access also throws an
		/// ArgumentException subtype) is logged and yields null.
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
		/// Indexes Rows directly with the enum's integer value and returns the row as the shared
		/// interface.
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
		/// Same direct index as the enum GetGenRow, typed as the concrete row so fields need no
		/// cast.
		/// </summary>
		public GSAreaBoxConfigRow GetRow(rowIds in_RowID)
		{
			GSAreaBoxConfigRow value = null;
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
		/// Typed form of the string GetGenRow, with the same parsing and the same null result.
		/// </summary>
		public GSAreaBoxConfigRow GetRow(string in_RowString)
		{
			GSAreaBoxConfigRow value = null;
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
