/*
 * Holds one leaderboard row as a parsed int score and a trimmed name built from text values, and
 * exposes the two columns as strings by position (0 for score, 1 for name) or by column name.
 */
using UnityEngine;
using System;
using Google2u;
using System.Globalization;
namespace Google2u {
//------------------------------------------------------------------------------------------  
[System.Serializable]
public class GSLeaderboardNPCsRow : IGoogle2uRow
{
    public int _Score;
    public string _Name;

    /// <summary>
    /// The first argument is ignored. The score is parsed with NumberStyles.Any and the invariant
    /// culture, so "1,233" gives 1233; text that will not parse is logged, and _Score keeps its
    /// default of 0.
    /// </summary>
    public GSLeaderboardNPCsRow(string __Animal,string __Score,string __Name)
    {
		    int tempScore;
        if(int.TryParse(__Score, NumberStyles.Any, CultureInfo.InvariantCulture, out tempScore))
        {
            _Score = tempScore;
        } 
        else 
        {
            Debug.LogError ("Failed To Convert _Score string: "+__Score+" to int");
        }
          
        _Name = __Name.Trim();
    }
    public int Length
    {
        get
        {
            return 2;
        }
    }
	// support for array indexing syntax
	public string this[int i]
	{
		get
		{
			return GetStringDataByIndex(i);
		}
	}		
/// <summary>
/// Used for enumeration
/// </summary>
    public string GetStringDataByIndex(int index)
    {
        string dataString = string.Empty;
        // Indexes outside 0–1, matching Length 2, fall through and return an empty string. Column
        // names below that are unknown or differ in case also return an empty string.
        switch(index)
        {
        case 0:
            dataString = _Score.ToString();
            break;
        case 1:
            dataString = _Name.ToString();
            break;
        }
        return dataString;
    }

    public string GetStringData(string colID)
    {
        string dataString = string.Empty;
        switch(colID)
        {
        case "Score":
            dataString = _Score.ToString();
            break;
        case "Name":
            dataString = _Name.ToString();
            break;
        }
        return dataString;
    }

    public override string ToString()
	{
		string s = string.Empty;
		s += "{Score : "+_Score.ToString()+"} ";
		s += "{Name : "+_Name.ToString()+"} ";
		return s;
	}
}
//------------------------------------------------------------------------------------------  
}
