/*
 * Holds one level-up row as two int lists parsed from comma-separated text. It exposes them as two
 * columns, by position (0 for cards required, 1 for cost) or by column name, and any other index
 * or name returns an empty string.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Google2u;
using System.Globalization;
namespace Google2u {
//------------------------------------------------------------------------------------------  
[System.Serializable]
public class GSLevelUpConfigRow : IGoogle2uRow
{
    public List<int> _CardsRequired = new List<int>();
    public List<int> _Cost = new List<int>();

    /// <summary>
    /// The first argument is not stored. Both lists are filled in the order their values appear, so
    /// position n in one list lines up with position n in the other only if both texts have the
    /// same number of entries.
    /// </summary>
    public GSLevelUpConfigRow(string __ID,string __CardsRequired,string __Cost)
    {
		int tempCardsRequired;
		// RemoveEmptyEntries drops blank entries, so "5,,10" gives [5, 10]. NumberStyles.Any
		// allows surrounding spaces, so "5, 10" gives the same result.
		string[] __CardsRequired_splitArray = __CardsRequired.Split(",".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
		for(var i = 0; i < __CardsRequired_splitArray.Length; i++)
		{
        if(int.TryParse(__CardsRequired_splitArray[i], NumberStyles.Any, CultureInfo.InvariantCulture, out tempCardsRequired))
        {
            _CardsRequired.Add(tempCardsRequired);
        } 
        else 
        {
            // An entry that fails to parse becomes 0 instead of being skipped, which keeps later
            // values at their positions: "5,x,10" gives [5, 0, 10].
            _CardsRequired.Add(0);
            Debug.LogError ("Failed To Convert _CardsRequired string: "+__CardsRequired_splitArray[i]+" to int");
        }
          
		}
		int tempCost;
		string[] __Cost_splitArray = __Cost.Split(",".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
		for(var i = 0; i < __Cost_splitArray.Length; i++)
		{
        if(int.TryParse(__Cost_splitArray[i], NumberStyles.Any, CultureInfo.InvariantCulture, out tempCost))
        {
            _Cost.Add(tempCost);
        } 
        else 
        {
            _Cost.Add(0);
            Debug.LogError ("Failed To Convert _Cost string: "+__Cost_splitArray[i]+" to int");
        }
          
		}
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
        switch(index)
        {
        case 0:
            dataString = _CardsRequired.ToString();
            break;
        case 1:
            dataString = _Cost.ToString();
            break;
        }
        return dataString;
    }

    public string GetStringData(string colID)
    {
        string dataString = string.Empty;
        switch(colID)
        {
        case "CardsRequired":
            dataString = _CardsRequired.ToString();
            break;
        case "Cost":
            dataString = _Cost.ToString();
            break;
        }
        return dataString;
    }

    public override string ToString()
	{
		string s = string.Empty;
		s += "{CardsRequired : "+_CardsRequired.ToString()+"} ";
		s += "{Cost : "+_Cost.ToString()+"} ";
		return s;
	}
}
//------------------------------------------------------------------------------------------  
}
