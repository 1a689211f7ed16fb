/*
 * Holds two fixed rows of level-up data, built from string literals in the private constructor and
 * exposed through one shared instance that is created lazily. Callers reach a row either by its
 * rowIds value or by its name as a string. Both routes turn the name into the enum's integer value
 * and index Rows with it, so the order of Rows, rowNames and rowIds must stay the same.
 */
namespace Google2u
{
using System.Collections.Generic;
using System;
using UnityEngine;
	public sealed class GSLevelUpConfig: IGoogle2uDB
	{
		public string[] rowNames = new string[]{"ConfigAnimals","ConfigPowerups"};
		public List<GSLevelUpConfigRow> Rows = new List<GSLevelUpConfigRow>();
		
		private GSLevelUpConfig()
		{
			// Each row carries two comma-separated lists, and in both rows the second list has one
			// entry fewer than the first (10 and 9 here, 5 and 4 below).
			Rows.Add(new GSLevelUpConfigRow( "ConfigAnimals", "1,5,10,15,20,30,50,75,125,250", "500,1000,1500,2500,4000,8000,15000,25000,45000" ));
			Rows.Add(new GSLevelUpConfigRow( "ConfigPowerups", "1,10,25,75,150", "1000,5000,10000,20000" ));
		}
		
		public enum rowIds
		{
			ConfigAnimals = 0,
			ConfigPowerups = 1
		}

		/// <summary>
		/// Nested holder with an explicit static constructor, so the runtime builds the instance
		/// only when Instance is first read, and only once.
		/// </summary>
		private class NestedGSLevelUpConfig
		{

			static NestedGSLevelUpConfig()
			{
			}
			
			internal static readonly GSLevelUpConfig instance =
				new GSLevelUpConfig();
		}
		
		public static GSLevelUpConfig Instance
		{
			get
			{
				return NestedGSLevelUpConfig.instance;
			}
		}
		
		public IGoogle2uRow GetGenRow(string in_RowString)
		{
			IGoogle2uRow output = null;
			try{
				// Enum.Parse also takes numeric text such as "1". A null or unknown name throws an
				// ArgumentException, which is logged here, and null is returned.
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
		
		public GSLevelUpConfigRow GetRow( rowIds in_RowID )
		{
			GSLevelUpConfigRow output = null;
			try{
				output = Rows[ (int)in_RowID ];
			}catch(KeyNotFoundException e){
				Debug.LogError(in_RowID + " not found: " + e.Message);
			}
			return output;
		}
		
		public GSLevelUpConfigRow GetRow(string in_RowString )
		{
			GSLevelUpConfigRow output = null;
			try{
				output = Rows[ (int)Enum.Parse(typeof( rowIds ), in_RowString) ];
			}catch(ArgumentException){
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return output;
		}
	}
}
