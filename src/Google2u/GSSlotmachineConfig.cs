/*
 * Holds the slot machine settings as a single row that contains a list of weights, parsed from one
 * comma-separated string when the shared instance is first used. The row gives the list back as
 * text through the IGoogle2uRow accessors. The table serves its one row by the name Setting or by
 * the rowIds value.
 */
namespace Google2u
{
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Globalization;
	[Serializable]
	public class GSSlotmachineConfigRow : IGoogle2uRow
	{
		public System.Collections.Generic.List<float> _Probabilities = new System.Collections.Generic.List<float>();
		
		public GSSlotmachineConfigRow( string __ID, string __Probabilities )
		{
			float tempFloat;
			// Each entry is parsed with the invariant culture. A bad entry is kept as NaN, so
			// later entries keep their positions.
			string[] splitString = __Probabilities.Split(",".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < splitString.Length; i++) {
				if (float.TryParse (splitString [i].ToString (), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out tempFloat)) {
					_Probabilities.Add(tempFloat);
				} else {
					_Probabilities.Add (float.NaN);
					Debug.LogError ("Failed To Convert _Probabilities string: " + splitString [i].ToString () + " to float");
				}
			}
		}

		#region IGoogle2uRow methods 
		/// <summary>
		/// One column, so index 0 or the name Probabilities are the only keys that return data.
		/// </summary>
		public int Length { get { return 1;}}
		
		public string this[int i] { get{ return GetStringDataByIndex( i );}}
		
		public string GetStringDataByIndex( int index )
		{
			string output = string.Empty;
			switch( index ) {
			case 0 :
				// The weights, comma-separated as the constructor reads them.
				output = string.Join(",", _Probabilities.ConvertAll(p => p.ToString(CultureInfo.InvariantCulture)));
				break;
			}
			return output;
		}
		public string GetStringData( string colID )
		{
			string output = string.Empty;
			switch( colID ) {
			case "Probabilities" :
				// Same joined text as index 0, in the comma-separated form the constructor parses.
				output = string.Join(",", _Probabilities.ConvertAll(p => p.ToString(CultureInfo.InvariantCulture)));
			break;
			}
			return output;
		}
		
		public override string ToString()
		{
			string output = string.Empty;
			output += "{Probabilities : " + _Probabilities.ToString() + "} ";
			return output;
		}
		#endregion

	}

	public sealed class GSSlotmachineConfig: IGoogle2uDB
	{
		public string[] rowNames = new string[]{"Setting"};
		public List<GSSlotmachineConfigRow> Rows = new List<GSSlotmachineConfigRow>();
		
		private GSSlotmachineConfig()
		{
			// The five weights add up to 100: 70.725 + 19.5 + 9 + 0.75 + 0.025.
			Rows.Add(new GSSlotmachineConfigRow( "Setting", "70.7250,19.5,9,0.75,0.025" ));
		}
		
		public enum rowIds
		{
			Setting = 0
		}

		/// <summary>
		/// Explicit static constructor: the runtime builds the single table lazily, on the first
		/// read of Instance.
		/// </summary>
		private class NestedGSSlotmachineConfig
		{

			static NestedGSSlotmachineConfig()
			{
			}
			
			internal static readonly GSSlotmachineConfig instance =
				new GSSlotmachineConfig();
		}
		
		public static GSSlotmachineConfig Instance
		{
			get
			{
				return NestedGSSlotmachineConfig.instance;
			}
		}
		
		public IGoogle2uRow GetGenRow(string in_RowString)
		{
			IGoogle2uRow output = null;
			try{
				// Enum.Parse is case-sensitive, so "setting" is logged as not a member and null is
				// returned.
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
		
		public GSSlotmachineConfigRow GetRow( rowIds in_RowID )
		{
			GSSlotmachineConfigRow output = null;
			try{
				// Setting is 0, the only index Rows has.
				output = Rows[ (int)in_RowID ];
			}catch(KeyNotFoundException e){
				Debug.LogError(in_RowID + " not found: " + e.Message);
			}
			return output;
		}
		
		public GSSlotmachineConfigRow GetRow(string in_RowString )
		{
			GSSlotmachineConfigRow output = null;
			try{
				output = Rows[ (int)Enum.Parse(typeof( rowIds ), in_RowString) ];
			}catch(ArgumentException){
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return output;
		}
	}
}
