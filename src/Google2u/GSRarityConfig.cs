/*
 * Defines the rarity table: five rows, each holding a rarity label, a probability and a starting
 * powerup amount, parsed from text once when the shared instance is created. The table class
 * builds the rows, and callers fetch one by rowIds or by the matching name string. Both routes
 * resolve to a position in Rows.
 */
namespace Google2u
{
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Globalization;
	[Serializable]
	public class GSRarityConfigRow : IGoogle2uRow
	{
		public string _Rarerity;
		public float _Probability;
		public int _AnimalStartPowerupAmount;
		
		/// <summary>
		/// Number fields use NumberStyles.Any with the invariant culture, so "0.055" parses as
		/// 0.055 on any device locale. A failure logs an error and leaves that field at 0.
		/// </summary>
		public GSRarityConfigRow( string __ID, string __Rarerity, string __Probability, string __AnimalStartPowerupAmount )
		{
			_Rarerity = __Rarerity.Trim();
			float tempFloat;
			if( float.TryParse(__Probability,NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out tempFloat))
			{
				_Probability = tempFloat;
			}else{
				Debug.LogError ("Failed To Convert _Probability string: " + __Probability + " to float");
			}
			int tempInt;
			if( int.TryParse(__AnimalStartPowerupAmount,NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out tempInt))
			{
				_AnimalStartPowerupAmount = tempInt;
			}else{
				Debug.LogError ("Failed To Convert _AnimalStartPowerupAmount string: " + __AnimalStartPowerupAmount + " to int");
			}
		}

		#region IGoogle2uRow methods 
		/// <summary>
		/// Three columns. Only indexes 0 to 2 and the names Rarerity, Probability and
		/// AnimalStartPowerupAmount return data; anything else gives an empty string.
		/// </summary>
		public int Length { get { return 3;}}
		
		public string this[int i] { get{ return GetStringDataByIndex( i );}}
		
		public string GetStringDataByIndex( int index )
		{
			string output = string.Empty;
			switch( index ) {
			case 0 :
				output = _Rarerity.ToString();
				break;
			case 1 :
				// float.ToString() formats with the current culture, while the constructor parses
				// with the invariant culture, so this text can differ from the source string on
				// some locales.
				output = _Probability.ToString();
				break;
			case 2 :
				output = _AnimalStartPowerupAmount.ToString();
				break;
			}
			return output;
		}
		public string GetStringData( string colID )
		{
			string output = string.Empty;
			switch( colID ) {
			case "Rarerity" :
				output = _Rarerity.ToString();
			break;
			case "Probability" :
				output = _Probability.ToString();
			break;
			case "AnimalStartPowerupAmount" :
				output = _AnimalStartPowerupAmount.ToString();
			break;
			}
			return output;
		}
		
		public override string ToString()
		{
			string output = string.Empty;
			output += "{Rarerity : " + _Rarerity.ToString() + "} ";
			output += "{Probability : " + _Probability.ToString() + "} ";
			output += "{AnimalStartPowerupAmount : " + _AnimalStartPowerupAmount.ToString() + "} ";
			return output;
		}
		#endregion

	}

	public sealed class GSRarityConfig: IGoogle2uDB
	{
		/// <summary>
		/// Names in the same order as rowIds, so rowNames[i] labels Rows[i].
		/// </summary>
		public string[] rowNames = new string[]{"Rarity1","Rarity2","Rarity3","Rarity4","Rarity5"};
		public List<GSRarityConfigRow> Rows = new List<GSRarityConfigRow>();
		
		private GSRarityConfig()
		{
			// The probabilities sum to 1: 0.70 + 0.24 + 0.055 + 0.005 + 0 = 1.0, and the last row
			// contributes 0.
			Rows.Add(new GSRarityConfigRow( "Rarity1", "Normal", "0.70", "2" ));
			Rows.Add(new GSRarityConfigRow( "Rarity2", "Rare", "0.24", "2" ));
			Rows.Add(new GSRarityConfigRow( "Rarity3", "Epic", "0.055", "3" ));
			Rows.Add(new GSRarityConfigRow( "Rarity4", "Legendary", "0.005", "4" ));
			Rows.Add(new GSRarityConfigRow( "Rarity5", "Exclusive", "0", "4" ));
		}
		
		public enum rowIds
		{
			Rarity1 = 0,
			Rarity2 = 1,
			Rarity3 = 2,
			Rarity4 = 3,
			Rarity5 = 4
		}

		/// <summary>
		/// Lazy holder: the explicit static constructor makes the runtime build the instance on the
		/// first read of Instance, once.
		/// </summary>
		private class NestedGSRarityConfig
		{

			static NestedGSRarityConfig()
			{
			}
			
			internal static readonly GSRarityConfig instance =
				new GSRarityConfig();
		}
		
		public static GSRarityConfig Instance
		{
			get
			{
				return NestedGSRarityConfig.instance;
			}
		}
		
		public IGoogle2uRow GetGenRow(string in_RowString)
		{
			IGoogle2uRow output = null;
			try{
				// A null name, or one not in rowIds, is logged and null is returned, so callers
				// must check the result.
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
		
		public GSRarityConfigRow GetRow( rowIds in_RowID )
		{
			GSRarityConfigRow output = null;
			try{
				// The enum value is cast straight to an index, which relies on rowIds running 0 to
				// 4 in Rows order.
				output = Rows[ (int)in_RowID ];
			}catch(KeyNotFoundException e){
				Debug.LogError(in_RowID + " not found: " + e.Message);
			}
			return output;
		}
		
		public GSRarityConfigRow GetRow(string in_RowString )
		{
			GSRarityConfigRow output = null;
			try{
				output = Rows[ (int)Enum.Parse(typeof( rowIds ), in_RowString) ];
			}catch(ArgumentException){
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return output;
		}
	}
}
