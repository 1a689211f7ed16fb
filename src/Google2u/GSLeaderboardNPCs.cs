/*
 * Provides the nine rows of a fixed leaderboard table as a singleton that implements IGoogle2uDB
 * and is created lazily, in the same way as the other tables. The rowIds values NPC1 = 0 to NPC9 =
 * 8 are the indexes into Rows, which the private constructor fills in that order. Lookups by enum
 * value or by name text index Rows directly, and names that fail to parse are logged and return
 * null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Google2u;
namespace Google2u {
//------------------------------------------------------------------------------------------
public sealed class GSLeaderboardNPCs : IGoogle2uDB
{
	public enum rowIds
	{
		NPC1 = 0,
		NPC2 = 1,
		NPC3 = 2,
		NPC4 = 3,
		NPC5 = 4,
		NPC6 = 5,
		NPC7 = 6,
		NPC8 = 7,
		NPC9 = 8,
	}
	public string[] rowNames = new string[]{"NPC1","NPC2","NPC3","NPC4","NPC5","NPC6","NPC7","NPC8","NPC9"};
	private GSLeaderboardNPCs()
	{
		// Rows are added in falling score order, from 37588 down to 644, so index 0 holds the top
		// score. The first argument is the row id, which GSLeaderboardNPCsRow does not store.
		Rows.Add(new GSLeaderboardNPCsRow("NPC1","37588","Max"));
		Rows.Add(new GSLeaderboardNPCsRow("NPC2","21202","Linda"));
		Rows.Add(new GSLeaderboardNPCsRow("NPC3","14673","Jeff"));
		Rows.Add(new GSLeaderboardNPCsRow("NPC4","9311","Nicole"));
		Rows.Add(new GSLeaderboardNPCsRow("NPC5","6456","Tony"));
		Rows.Add(new GSLeaderboardNPCsRow("NPC6","4564","David"));
		Rows.Add(new GSLeaderboardNPCsRow("NPC7","2487","Amy"));
		Rows.Add(new GSLeaderboardNPCsRow("NPC8","1233","Stella"));
		Rows.Add(new GSLeaderboardNPCsRow("NPC9","644","Brian"));
	}
	public List<GSLeaderboardNPCsRow> Rows = new List<GSLeaderboardNPCsRow>();

	class NestedGSLeaderboardNPCs
	{
		static NestedGSLeaderboardNPCs()
		{
		}

		/// <summary>
		/// Created once, on the first read of Instance.
		/// </summary>
		internal static readonly GSLeaderboardNPCs instance = new GSLeaderboardNPCs();
	}
	public static GSLeaderboardNPCs Instance
	{
		get
		{
			return NestedGSLeaderboardNPCs.instance;
		}
	}
	
    public IGoogle2uRow GetGenRow(string in_RowString)
    {
        IGoogle2uRow row = null;
        try
        {
			// For example, "NPC4" parses to 3 and returns the fourth row; "npc4" does not match,
			// because the parse is case-sensitive.
			row = Rows[(int)System.Enum.Parse(typeof(rowIds), in_RowString)];
        } 
        catch(System.ArgumentException)
        {
            Debug.LogError(in_RowString+" is not a member of the rowIds enumeration.");
        }
        return row;
    }

    public IGoogle2uRow GetGenRow(rowIds in_RowID)
    {
        IGoogle2uRow row = null;
        try
        {
			row = Rows[(int)in_RowID];
        }
        catch(System.Collections.Generic.KeyNotFoundException e)
        {
            Debug.LogError(in_RowID+" not found: "+e.Message);
        }
        
        return row;
    }

    public GSLeaderboardNPCsRow GetRow(rowIds in_RowID)
    {
        GSLeaderboardNPCsRow row = null;
        try
        {
            row = Rows[(int)in_RowID];
        }
        catch(System.Collections.Generic.KeyNotFoundException e)
        {
            Debug.LogError(in_RowID+" not found: "+e.Message);
        }
        
        return row;
    }
	
    public GSLeaderboardNPCsRow GetRow(string in_RowString)
    {
        GSLeaderboardNPCsRow row = null;
        try
        {
			row = Rows[(int)System.Enum.Parse(typeof(rowIds), in_RowString)];			
        } 
        catch(System.ArgumentException)
        {
            Debug.LogError(in_RowString+" is not a member of the rowIds enumeration.");
        }
        return row;
    }
}
//------------------------------------------------------------------------------------------
}
