/*
 * Parses one row of a distance-based box table from text (a distance threshold, an override unlock
 * time and a box type name). It then serves these back as strings by column index or column name.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
using UnityEngine;

namespace Google2u
{
	[Serializable]
	public class GSDistanceConfigRow : IGoogle2uRow
	{
		public Int32 _UnlockAfterDistance;
		public Int32 _OverrideUnlockTime;
		public String _BoxType;

		/// <summary>
		/// Both integers use TryParse with the invariant culture and NumberStyles.Any. A cell such
		/// as "abc" logs an error and leaves that field at 0, and parsing continues with the next
		/// cell. The box type is trimmed.
		/// </summary>
		public GSDistanceConfigRow(string __ID, string __UnlockAfterDistance, string __OverrideUnlockTime, string __BoxType)
		{
		Int32 __UnlockAfterDistance_Test;
		if (Int32.TryParse(__UnlockAfterDistance, NumberStyles.Any, CultureInfo.InvariantCulture, out __UnlockAfterDistance_Test))
		{
		_UnlockAfterDistance = __UnlockAfterDistance_Test;
		}
		else
		{
		Debug.LogError("Failed To Convert _UnlockAfterDistance string: " + __UnlockAfterDistance + " to int");
		}
		Int32 __OverrideUnlockTime_Test;
		if (Int32.TryParse(__OverrideUnlockTime, NumberStyles.Any, CultureInfo.InvariantCulture, out __OverrideUnlockTime_Test))
		{
		_OverrideUnlockTime = __OverrideUnlockTime_Test;
		}
		else
		{
		Debug.LogError("Failed To Convert _OverrideUnlockTime string: " + __OverrideUnlockTime + " to int");
		}
		_BoxType = __BoxType.Trim();}
		static Dictionary<string, int> _Properties = null;
		public int Length
		{
			get
			{
				return 3;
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
		/// Index 0 is the distance, 1 the override time and 2 the box type. Any other index,
		/// including 3, gives an empty string.
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			string value = string.Empty;
			switch (index)
			{
				case 0:
					value = _UnlockAfterDistance.ToString();
					break;
				case 1:
					value = _OverrideUnlockTime.ToString();
					break;
				case 2:
					value = _BoxType.ToString();
					break;
			}
			return value;
		}
		/// <summary>
		/// Keys drop the leading underscore and must match exactly; an unknown key gives an empty
		/// string.
		/// </summary>
		public string GetStringData(string colID)
		{
			string value = string.Empty;
			switch (colID)
			{
				case "UnlockAfterDistance":
					value = _UnlockAfterDistance.ToString();
					break;
				case "OverrideUnlockTime":
					value = _OverrideUnlockTime.ToString();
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
			value += "{UnlockAfterDistance : " + _UnlockAfterDistance.ToString() + "} ";
			value += "{OverrideUnlockTime : " + _OverrideUnlockTime.ToString() + "} ";
			value += "{BoxType : " + _BoxType.ToString() + "} ";
			return value;
		}
	}
} //end namespace Google2u
