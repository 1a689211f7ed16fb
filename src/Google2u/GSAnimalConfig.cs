/*
 * Holds a fixed, code-built table of rarity names, one row per animal. Lookups by name go from
 * string to rowIds value to list index. Instance is built once, on first access, through a nested
 * holder class. Every lookup logs an error and returns null, rather than throwing, when the name
 * or id has no row.
 */
namespace Google2u
{
using System.Collections.Generic;
using System;
using UnityEngine;
	/// <summary>
	/// One animal's settings. __Animal is not stored; the row's identity is its index in
	/// GSAnimalConfig.Rows. _Rarity is one of the GSRarityConfig _Rarerity names.
	/// </summary>
	[Serializable]
	public class GSAnimalConfigRow : IGoogle2uRow
	{
		public string _Rarity;

		/// <summary>
		/// Trimming stores a sheet value such as " Normal " as "Normal".
		/// </summary>
		public GSAnimalConfigRow( string __Animal, string __Rarity )
		{
			_Rarity = __Rarity.Trim();
		}

		#region IGoogle2uRow methods 
		public int Length { get { return 1;}}
		
		public string this[int i] { get{ return GetStringDataByIndex( i );}}
		
		/// <summary>
		/// Any index other than 0 returns an empty string.
		/// </summary>
		public string GetStringDataByIndex( int index )
		{
			string output = string.Empty;
			switch( index ) {
			case 0 :
				output = _Rarity.ToString();
				break;
			}
			return output;
		}
		/// <summary>
		/// Matches exactly and case-sensitively, so "rarity" gives an empty string.
		/// </summary>
		public string GetStringData( string colID )
		{
			string output = string.Empty;
			switch( colID ) {
			case "Rarity" :
				output = _Rarity.ToString();
			break;
			}
			return output;
		}
		
		public override string ToString()
		{
			string output = string.Empty;
			output += "{Rarity : " + _Rarity.ToString() + "} ";
			return output;
		}
		#endregion

	}

	/// <summary>
	/// Singleton table with one row per AnimalType, looked up by the animal's name. No sheet data
	/// exists for it, so every animal is "Normal".
	/// </summary>
	public sealed class GSAnimalConfig: IGoogle2uDB
	{
		/// <summary>
		/// These names, the constructor's rows and the rowIds values must stay in the same order
		/// when an animal is added or moved.
		/// </summary>
		public string[] rowNames = new string[]{"Tiger","Elephant","Kangaroo","Penguin","Dino","Lion","Giraffe","Hippo","Panda","Beatbuddy","Icebear","Flamingo","Toucan","Seal","Turtle","Chameleon","Gazelle","Koala","AntEater","Parrot","Peacock","Rhino","Reindeer"};
		public List<GSAnimalConfigRow> Rows = new List<GSAnimalConfigRow>();
		
		/// <summary>
		/// A row's place in Rows is its identity, so each Add must sit at its rowIds value; for
		/// example, Lion is added sixth and rowIds.Lion is 5.
		/// </summary>
		private GSAnimalConfig()
		{
			Rows.Add(new GSAnimalConfigRow( "Tiger", "Normal" ));
			Rows.Add(new GSAnimalConfigRow( "Elephant", "Normal" ));
			Rows.Add(new GSAnimalConfigRow( "Kangaroo", "Normal" ));
			Rows.Add(new GSAnimalConfigRow( "Penguin", "Normal" ));
			Rows.Add(new GSAnimalConfigRow( "Dino", "Normal" ));
			Rows.Add(new GSAnimalConfigRow( "Lion", "Normal" ));
			Rows.Add(new GSAnimalConfigRow( "Giraffe", "Normal" ));
			Rows.Add(new GSAnimalConfigRow( "Hippo", "Normal" ));
			Rows.Add(new GSAnimalConfigRow( "Panda", "Normal" ));
			Rows.Add(new GSAnimalConfigRow( "Beatbuddy", "Normal" ));
			Rows.Add(new GSAnimalConfigRow( "Icebear", "Normal" ));
			Rows.Add(new GSAnimalConfigRow( "Flamingo", "Normal" ));
			Rows.Add(new GSAnimalConfigRow( "Toucan", "Normal" ));
			Rows.Add(new GSAnimalConfigRow( "Seal", "Normal" ));
			Rows.Add(new GSAnimalConfigRow( "Turtle", "Normal" ));
			Rows.Add(new GSAnimalConfigRow( "Chameleon", "Normal" ));
			Rows.Add(new GSAnimalConfigRow( "Gazelle", "Normal" ));
			Rows.Add(new GSAnimalConfigRow( "Koala", "Normal" ));
			Rows.Add(new GSAnimalConfigRow( "AntEater", "Normal" ));
			Rows.Add(new GSAnimalConfigRow( "Parrot", "Normal" ));
			Rows.Add(new GSAnimalConfigRow( "Peacock", "Normal" ));
			Rows.Add(new GSAnimalConfigRow( "Rhino", "Normal" ));
			Rows.Add(new GSAnimalConfigRow( "Reindeer", "Normal" ));
		}
		
		/// <summary>
		/// List positions in AnimalType order. AnimalType skips the value 6, so these numbers are not
		/// the AnimalType values; look rows up by name.
		/// </summary>
		public enum rowIds
		{
			Tiger = 0,
			Elephant = 1,
			Kangaroo = 2,
			Penguin = 3,
			Dino = 4,
			Lion = 5,
			Giraffe = 6,
			Hippo = 7,
			Panda = 8,
			Beatbuddy = 9,
			Icebear = 10,
			Flamingo = 11,
			Toucan = 12,
			Seal = 13,
			Turtle = 14,
			Chameleon = 15,
			Gazelle = 16,
			Koala = 17,
			AntEater = 18,
			Parrot = 19,
			Peacock = 20,
			Rhino = 21,
			Reindeer = 22
		}

		private class NestedGSAnimalConfig
		{

			/// <summary>
			/// The empty static constructor stops the runtime from creating instance early, so the
			/// table is built on the first read of Instance and only once.
			/// </summary>
			static NestedGSAnimalConfig()
			{
			}
			
			internal static readonly GSAnimalConfig instance =
				new GSAnimalConfig();
		}
		
		public static GSAnimalConfig Instance
		{
			get
			{
				return NestedGSAnimalConfig.instance;
			}
		}
		
		public IGoogle2uRow GetGenRow(string in_RowString)
		{
			IGoogle2uRow output = null;
			try{
				// For "Lion", Enum.Parse gives rowIds.Lion, which is cast to 5 and returns
				// Rows[5]. A null name, or a numeric string past the list, also ends in the catch
				// below, because those exceptions derive from ArgumentException.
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
				// An id cast from an out-of-range int, such as (rowIds)23, makes the indexer
				// throw, so the caller gets null.
				output = Rows[ (int)in_RowID ];
			}catch(ArgumentOutOfRangeException e){
				Debug.LogError(in_RowID + " not found: " + e.Message);
			}
			return output;
		}
		
		/// <summary>
		/// These overloads do the same lookups but return the concrete row, so _Rarity can be read
		/// without a cast.
		/// </summary>
		public GSAnimalConfigRow GetRow( rowIds in_RowID )
		{
			GSAnimalConfigRow output = null;
			try{
				output = Rows[ (int)in_RowID ];
			}catch(ArgumentOutOfRangeException e){
				Debug.LogError(in_RowID + " not found: " + e.Message);
			}
			return output;
		}
		
		public GSAnimalConfigRow GetRow(string in_RowString )
		{
			GSAnimalConfigRow output = null;
			try{
				output = Rows[ (int)Enum.Parse(typeof( rowIds ), in_RowString) ];
			}catch(ArgumentException){
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return output;
		}
	}
}
