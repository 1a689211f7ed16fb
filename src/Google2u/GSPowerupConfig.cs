/*
 * Defines the powerup table: a row type that parses one line of text into typed fields, and a
 * table that builds nine such rows once and serves them by name or by rowIds. Parsing happens only
 * in the row constructor and uses the invariant culture, so results do not depend on the device
 * locale. Lookups convert a name or enum to its integer value and index Rows with it, so the row
 * order in the constructor must follow rowIds.
 */
namespace Google2u
{
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Globalization;
	[Serializable]
	public class GSPowerupConfigRow : IGoogle2uRow
	{
		public string _Rarity;
		public int _MinLevelReached;
		public System.Collections.Generic.List<float> _DurationPerLevel = new System.Collections.Generic.List<float>();
		public System.Collections.Generic.List<int> _LevelupValue1 = new System.Collections.Generic.List<int>();
		
		public GSPowerupConfigRow( string __Powerup, string __Rarity, string __MinLevelReached, string __DurationPerLevel, string __LevelupValue1 )
		{
			_Rarity = __Rarity.Trim();
			int tempInt;
			if( int.TryParse(__MinLevelReached,NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out tempInt))
			{
				_MinLevelReached = tempInt;
			}else{
				Debug.LogError ("Failed To Convert _MinLevelReached string: " + __MinLevelReached + " to int");
			}
			float tempFloat;
			// RemoveEmptyEntries drops blanks, so "1.5,,2" yields two entries. A bad entry becomes
			// NaN rather than being skipped, so each list index still lines up with its position
			// in the text; for example, "3,4.5,6,7.5,9" gives [3, 4.5, 6, 7.5, 9].
			string[] splitString0 = __DurationPerLevel.Split(",".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < splitString0.Length; i++) {
				if (float.TryParse (splitString0 [i].ToString (), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out tempFloat)) {
					_DurationPerLevel.Add(tempFloat);
				} else {
					_DurationPerLevel.Add (float.NaN);
					Debug.LogError ("Failed To Convert _DurationPerLevel string: " + splitString0 [i].ToString () + " to float");
				}
			}
			int tempArrInt;
			// Works like the loop above, but a bad entry is stored as 0. That cannot be told apart
			// from a real 0, such as the single "0" that several rows pass.
			string[] splitString1 = __LevelupValue1.Split(",".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < splitString1.Length; i++) {
				if (int.TryParse (splitString1 [i].ToString (), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out tempArrInt)) {
					_LevelupValue1.Add(tempArrInt);
				} else {
					_LevelupValue1.Add (0);
					Debug.LogError ("Failed To Convert _LevelupValue1 string: " + splitString1 [i].ToString () + " to int");
				}
			}
		}

		#region IGoogle2uRow methods 
		/// <summary>
		/// Four columns, matching the four cases handled by GetStringDataByIndex and GetStringData.
		/// Any other index or column name yields an empty string.
		/// </summary>
		public int Length { get { return 4;}}
		
		public string this[int i] { get{ return GetStringDataByIndex( i );}}
		
		public string GetStringDataByIndex( int index )
		{
			string output = string.Empty;
			switch( index ) {
			case 0 :
				output = _Rarity.ToString();
				break;
			case 1 :
				output = _MinLevelReached.ToString();
				break;
			case 2 :
				output = _DurationPerLevel.ToString();
				break;
			case 3 :
				output = _LevelupValue1.ToString();
				break;
			}
			return output;
		}
		public string GetStringData( string colID )
		{
			string output = string.Empty;
			switch( colID ) {
			case "Rarity" :
				output = _Rarity.ToString();
			break;
			case "MinLevelReached" :
				output = _MinLevelReached.ToString();
			break;
			case "DurationPerLevel" :
				output = _DurationPerLevel.ToString();
			break;
			case "LevelupValue1" :
				output = _LevelupValue1.ToString();
			break;
			}
			return output;
		}
		
		public override string ToString()
		{
			string output = string.Empty;
			output += "{Rarity : " + _Rarity.ToString() + "} ";
			output += "{MinLevelReached : " + _MinLevelReached.ToString() + "} ";
			output += "{DurationPerLevel : " + _DurationPerLevel.ToString() + "} ";
			output += "{LevelupValue1 : " + _LevelupValue1.ToString() + "} ";
			return output;
		}
		#endregion

	}

	public sealed class GSPowerupConfig: IGoogle2uDB
	{
		/// <summary>
		/// Same order as rowIds and as the Rows.Add calls in the constructor.
		/// </summary>
		public string[] rowNames = new string[]{"Dash","RescueRing","Shield","Invincibility","CoinMagnet","BirdCall","PowerShot","SlowMotion","HordeCall"};
		public List<GSPowerupConfigRow> Rows = new List<GSPowerupConfigRow>();
		
		private GSPowerupConfig()
		{
			// MinLevelReached never drops from one row to the next (0, 0, 0, 0, 4, 9, 24, 39, 54),
			// and every row lists five durations.
			Rows.Add(new GSPowerupConfigRow( "Dash", "Normal", "0", "1.5,1.5,1.5,1.5,1.5", "5,7,10,12,15" ));
			Rows.Add(new GSPowerupConfigRow( "RescueRing", "Normal", "0", "3,4.5,6,7.5,9", "0" ));
			Rows.Add(new GSPowerupConfigRow( "Shield", "Rare", "0", "3,4.5,6,7.5,9", "0" ));
			Rows.Add(new GSPowerupConfigRow( "Invincibility", "Legendary", "0", "3,4.5,6,7.5,9", "0" ));
			Rows.Add(new GSPowerupConfigRow( "CoinMagnet", "Normal", "4", "4,6,8,10,12", "0" ));
			Rows.Add(new GSPowerupConfigRow( "BirdCall", "Rare", "9", "1,1,1,1,1", "10,15,20,25,30" ));
			Rows.Add(new GSPowerupConfigRow( "PowerShot", "Rare", "24", "1,1,1,1,1", "6,9,12,15,18" ));
			Rows.Add(new GSPowerupConfigRow( "SlowMotion", "Epic", "39", "4,5.5,7,8.5,10", "0" ));
			Rows.Add(new GSPowerupConfigRow( "HordeCall", "Epic", "54", "1,1,1,1,1", "2,3,4,5,6" ));
		}
		
		public enum rowIds
		{
			Dash = 0,
			RescueRing = 1,
			Shield = 2,
			Invincibility = 3,
			CoinMagnet = 4,
			BirdCall = 5,
			PowerShot = 6,
			SlowMotion = 7,
			HordeCall = 8
		}

		/// <summary>
		/// Nested holder with an explicit static constructor, so the runtime creates the table only
		/// when Instance is first read, and only once.
		/// </summary>
		private class NestedGSPowerupConfig
		{

			static NestedGSPowerupConfig()
			{
			}
			
			internal static readonly GSPowerupConfig instance =
				new GSPowerupConfig();
		}
		
		public static GSPowerupConfig Instance
		{
			get
			{
				return NestedGSPowerupConfig.instance;
			}
		}
		
		public IGoogle2uRow GetGenRow(string in_RowString)
		{
			IGoogle2uRow output = null;
			try{
				// A null or unknown name is logged and null is returned. An out-of-range number
				// such as "12" still parses, and the list index then throws
				// ArgumentOutOfRangeException, which derives from ArgumentException and is logged
				// the same way.
				output = Rows[ (int)Enum.Parse(typeof( rowIds ), in_RowString) ];
			}catch(ArgumentException){
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return output;
		}
		
		public IGoogle2uRow GetGenRow( rowIds in_RowID)
		{
			IGoogle2uRow output = null;
			try{
				output = Rows[ (int)in_RowID ];
			}catch(KeyNotFoundException e){
				Debug.LogError(in_RowID + " not found: " + e.Message);
			}
			return output;
		}
		
		/// <summary>
		/// Typed form of GetGenRow(rowIds): the enum value is used directly as the list index.
		/// </summary>
		public GSPowerupConfigRow GetRow( rowIds in_RowID )
		{
			GSPowerupConfigRow output = null;
			try{
				output = Rows[ (int)in_RowID ];
			}catch(KeyNotFoundException e){
				Debug.LogError(in_RowID + " not found: " + e.Message);
			}
			return output;
		}
		
		public GSPowerupConfigRow GetRow(string in_RowString )
		{
			GSPowerupConfigRow output = null;
			try{
				// Same parsing and logging path as GetGenRow(string), but the result is typed as
				// the concrete row.
				output = Rows[ (int)Enum.Parse(typeof( rowIds ), in_RowString) ];
			}catch(ArgumentException){
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return output;
		}
	}
}
