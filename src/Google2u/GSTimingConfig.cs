/*
 * Holds four named timing values as whole numbers, each parsed from text into its own row when the
 * shared instance is first read. Callers get a row by rowIds or by name and read _TimeInMinutes
 * from it.
 */
namespace Google2u
{
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Globalization;
	[Serializable]
	public class GSTimingConfigRow : IGoogle2uRow
	{
		public int _TimeInMinutes;
		
		public GSTimingConfigRow( string __ID, string __TimeInMinutes )
		{
			int tempInt;
			// Text that is not a whole number in the invariant culture, such as "7.5", fails and
			// logs an error. It leaves _TimeInMinutes at 0, the same value that two rows
			// configure.
			if( int.TryParse(__TimeInMinutes,NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out tempInt))
			{
				_TimeInMinutes = tempInt;
			}else{
				Debug.LogError ("Failed To Convert _TimeInMinutes string: " + __TimeInMinutes + " to int");
			}
		}

		#region IGoogle2uRow methods 
		/// <summary>
		/// One column: only index 0 or the name TimeInMinutes return data.
		/// </summary>
		public int Length { get { return 1;}}
		
		public string this[int i] { get{ return GetStringDataByIndex( i );}}
		
		public string GetStringDataByIndex( int index )
		{
			string output = string.Empty;
			switch( index ) {
			case 0 :
				output = _TimeInMinutes.ToString();
				break;
			}
			return output;
		}
		public string GetStringData( string colID )
		{
			string output = string.Empty;
			switch( colID ) {
			case "TimeInMinutes" :
				output = _TimeInMinutes.ToString();
			break;
			}
			return output;
		}
		
		public override string ToString()
		{
			string output = string.Empty;
			output += "{TimeInMinutes : " + _TimeInMinutes.ToString() + "} ";
			return output;
		}
		#endregion

	}

	public sealed class GSTimingConfig: IGoogle2uDB
	{
		public string[] rowNames = new string[]{"FreeBoxTime","PowerupBoxTime","SlotmachineAdTime","FreeLifesTime"};
		public List<GSTimingConfigRow> Rows = new List<GSTimingConfigRow>();
		
		private GSTimingConfig()
		{
			// Order must match rowIds: FreeBoxTime is index 0 and FreeLifesTime is index 3.
			Rows.Add(new GSTimingConfigRow( "FreeBoxTime", "300" ));
			Rows.Add(new GSTimingConfigRow( "PowerupBoxTime", "0" ));
			Rows.Add(new GSTimingConfigRow( "SlotmachineAdTime", "0" ));
			Rows.Add(new GSTimingConfigRow( "FreeLifesTime", "480" ));
		}
		
		public enum rowIds
		{
			FreeBoxTime = 0,
			PowerupBoxTime = 1,
			SlotmachineAdTime = 2,
			FreeLifesTime = 3
		}

		/// <summary>
		/// Lazy holder: with the explicit static constructor, the runtime creates the table once,
		/// when Instance is first read.
		/// </summary>
		private class NestedGSTimingConfig
		{

			static NestedGSTimingConfig()
			{
			}
			
			internal static readonly GSTimingConfig instance =
				new GSTimingConfig();
		}
		
		public static GSTimingConfig Instance
		{
			get
			{
				return NestedGSTimingConfig.instance;
			}
		}
		
		public IGoogle2uRow GetGenRow(string in_RowString)
		{
			IGoogle2uRow output = null;
			try{
				// Enum.Parse is case-sensitive, so "freeboxtime" is logged as not a member and
				// null is returned.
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
		
		public GSTimingConfigRow GetRow( rowIds in_RowID )
		{
			GSTimingConfigRow output = null;
			try{
				// The rowIds value is cast straight to a list index, so this relies on the enum
				// values staying 0 to 3 in Rows order.
				output = Rows[ (int)in_RowID ];
			}catch(KeyNotFoundException e){
				Debug.LogError(in_RowID + " not found: " + e.Message);
			}
			return output;
		}
		
		public GSTimingConfigRow GetRow(string in_RowString )
		{
			GSTimingConfigRow output = null;
			try{
				output = Rows[ (int)Enum.Parse(typeof( rowIds ), in_RowString) ];
			}catch(ArgumentException){
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return output;
		}
	}
}
