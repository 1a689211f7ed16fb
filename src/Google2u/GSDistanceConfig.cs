/*
 * Holds a fixed table of 171 rows as a singleton that implements IGoogle2uDB and is created
 * lazily, the first time it is read. The private constructor appends one GSDistanceConfigRow per
 * name, in the same order as the rowIds enum, so each enum value's number is also that row's index
 * into Rows. Callers get the object through Instance and then look rows up either by rowIds value
 * or by name text. Both paths index Rows directly; the text path first parses the name into a
 * rowIds value. A name that fails to parse is logged with Unity's Debug.LogError, and the lookup
 * returns null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Google2u;
namespace Google2u {
//------------------------------------------------------------------------------------------
public sealed class GSDistanceConfig : IGoogle2uDB
{
	/// <summary>
	/// Each member's number is the position in Rows of the row with the same name, from Box1 = 0 to
	/// Box171 = 170. Adding, removing or reordering a member without changing the Add calls in the
	/// constructor the same way makes every lookup return the wrong row.
	/// </summary>
	public enum rowIds
	{
		Box1 = 0,
		Box2 = 1,
		Box3 = 2,
		Box4 = 3,
		Box5 = 4,
		Box6 = 5,
		Box7 = 6,
		Box8 = 7,
		Box9 = 8,
		Box10 = 9,
		Box11 = 10,
		Box12 = 11,
		Box13 = 12,
		Box14 = 13,
		Box15 = 14,
		Box16 = 15,
		Box17 = 16,
		Box18 = 17,
		Box19 = 18,
		Box20 = 19,
		Box21 = 20,
		Box22 = 21,
		Box23 = 22,
		Box24 = 23,
		Box25 = 24,
		Box26 = 25,
		Box27 = 26,
		Box28 = 27,
		Box29 = 28,
		Box30 = 29,
		Box31 = 30,
		Box32 = 31,
		Box33 = 32,
		Box34 = 33,
		Box35 = 34,
		Box36 = 35,
		Box37 = 36,
		Box38 = 37,
		Box39 = 38,
		Box40 = 39,
		Box41 = 40,
		Box42 = 41,
		Box43 = 42,
		Box44 = 43,
		Box45 = 44,
		Box46 = 45,
		Box47 = 46,
		Box48 = 47,
		Box49 = 48,
		Box50 = 49,
		Box51 = 50,
		Box52 = 51,
		Box53 = 52,
		Box54 = 53,
		Box55 = 54,
		Box56 = 55,
		Box57 = 56,
		Box58 = 57,
		Box59 = 58,
		Box60 = 59,
		Box61 = 60,
		Box62 = 61,
		Box63 = 62,
		Box64 = 63,
		Box65 = 64,
		Box66 = 65,
		Box67 = 66,
		Box68 = 67,
		Box69 = 68,
		Box70 = 69,
		Box71 = 70,
		Box72 = 71,
		Box73 = 72,
		Box74 = 73,
		Box75 = 74,
		Box76 = 75,
		Box77 = 76,
		Box78 = 77,
		Box79 = 78,
		Box80 = 79,
		Box81 = 80,
		Box82 = 81,
		Box83 = 82,
		Box84 = 83,
		Box85 = 84,
		Box86 = 85,
		Box87 = 86,
		Box88 = 87,
		Box89 = 88,
		Box90 = 89,
		Box91 = 90,
		Box92 = 91,
		Box93 = 92,
		Box94 = 93,
		Box95 = 94,
		Box96 = 95,
		Box97 = 96,
		Box98 = 97,
		Box99 = 98,
		Box100 = 99,
		Box101 = 100,
		Box102 = 101,
		Box103 = 102,
		Box104 = 103,
		Box105 = 104,
		Box106 = 105,
		Box107 = 106,
		Box108 = 107,
		Box109 = 108,
		Box110 = 109,
		Box111 = 110,
		Box112 = 111,
		Box113 = 112,
		Box114 = 113,
		Box115 = 114,
		Box116 = 115,
		Box117 = 116,
		Box118 = 117,
		Box119 = 118,
		Box120 = 119,
		Box121 = 120,
		Box122 = 121,
		Box123 = 122,
		Box124 = 123,
		Box125 = 124,
		Box126 = 125,
		Box127 = 126,
		Box128 = 127,
		Box129 = 128,
		Box130 = 129,
		Box131 = 130,
		Box132 = 131,
		Box133 = 132,
		Box134 = 133,
		Box135 = 134,
		Box136 = 135,
		Box137 = 136,
		Box138 = 137,
		Box139 = 138,
		Box140 = 139,
		Box141 = 140,
		Box142 = 141,
		Box143 = 142,
		Box144 = 143,
		Box145 = 144,
		Box146 = 145,
		Box147 = 146,
		Box148 = 147,
		Box149 = 148,
		Box150 = 149,
		Box151 = 150,
		Box152 = 151,
		Box153 = 152,
		Box154 = 153,
		Box155 = 154,
		Box156 = 155,
		Box157 = 156,
		Box158 = 157,
		Box159 = 158,
		Box160 = 159,
		Box161 = 160,
		Box162 = 161,
		Box163 = 162,
		Box164 = 163,
		Box165 = 164,
		Box166 = 165,
		Box167 = 166,
		Box168 = 167,
		Box169 = 168,
		Box170 = 169,
		Box171 = 170,
	}
	/// <summary>
	/// Lists the row names in enum order, so rowNames[n] is the name of the member whose value is
	/// n; for example, rowNames[2] is "Box3". No lookup here reads it, and it has to be kept in
	/// step with rowIds by hand.
	/// </summary>
	public string[] rowNames = new string[]{"Box1","Box2","Box3","Box4","Box5","Box6","Box7","Box8","Box9","Box10","Box11","Box12","Box13","Box14","Box15","Box16","Box17","Box18","Box19","Box20","Box21","Box22","Box23","Box24","Box25","Box26","Box27","Box28","Box29","Box30","Box31","Box32","Box33","Box34","Box35","Box36","Box37","Box38","Box39","Box40","Box41","Box42","Box43","Box44","Box45","Box46","Box47","Box48","Box49","Box50","Box51","Box52","Box53","Box54","Box55","Box56","Box57","Box58","Box59","Box60","Box61","Box62","Box63","Box64","Box65","Box66","Box67","Box68","Box69","Box70","Box71","Box72","Box73","Box74","Box75","Box76","Box77","Box78","Box79","Box80","Box81","Box82","Box83","Box84","Box85","Box86","Box87","Box88","Box89","Box90","Box91","Box92","Box93","Box94","Box95","Box96","Box97","Box98","Box99","Box100","Box101","Box102","Box103","Box104","Box105","Box106","Box107","Box108","Box109","Box110","Box111","Box112","Box113","Box114","Box115","Box116","Box117","Box118","Box119","Box120","Box121","Box122","Box123","Box124","Box125","Box126","Box127","Box128","Box129","Box130","Box131","Box132","Box133","Box134","Box135","Box136","Box137","Box138","Box139","Box140","Box141","Box142","Box143","Box144","Box145","Box146","Box147","Box148","Box149","Box150","Box151","Box152","Box153","Box154","Box155","Box156","Box157","Box158","Box159","Box160","Box161","Box162","Box163","Box164","Box165","Box166","Box167","Box168","Box169","Box170","Box171"};
	/// <summary>
	/// This constructor is private, so the only instance is the one the nested holder creates. It
	/// runs after the Rows field initializer, which is why Rows is already a list when the Add
	/// calls below run, even though Rows is declared later in the class. Each call passes the row
	/// name and then three values as strings; converting them is left to GSDistanceConfigRow.
	/// </summary>
	private GSDistanceConfig()
	{
		// The first three rows are the only ones whose third argument is not "0"; from Box4 onward
		// that argument is "0" in every row.
		Rows.Add(new GSDistanceConfigRow("Box1","45","300","Small"));
		Rows.Add(new GSDistanceConfigRow("Box2","150","1200","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box3","200","3600","Small"));
		Rows.Add(new GSDistanceConfigRow("Box4","180","0","Big"));
		Rows.Add(new GSDistanceConfigRow("Box5","300","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box6","184","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box7","390","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box8","334","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box9","399","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box10","733","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box11","521","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box12","698","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box13","424","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box14","639","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box15","157","0","Giant"));
		Rows.Add(new GSDistanceConfigRow("Box16","717","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box17","722","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box18","192","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box19","690","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box20","870","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box21","193","0","Big"));
		Rows.Add(new GSDistanceConfigRow("Box22","832","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box23","285","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box24","673","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box25","492","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box26","515","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box27","579","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box28","991","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box29","345","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box30","188","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box31","971","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box32","278","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box33","640","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box34","298","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box35","550","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box36","798","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box37","525","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box38","867","0","Big"));
		Rows.Add(new GSDistanceConfigRow("Box39","998","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box40","558","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box41","588","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box42","594","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box43","303","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box44","369","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box45","167","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box46","413","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box47","464","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box48","722","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box49","285","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box50","627","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box51","815","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box52","719","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box53","253","0","Normal"));
		// The order of the Add calls is the index order. This is the 54th call, so its row lands
		// at index 53, which matches rowIds.Box54 = 53.
		Rows.Add(new GSDistanceConfigRow("Box54","975","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box55","339","0","Big"));
		Rows.Add(new GSDistanceConfigRow("Box56","892","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box57","866","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box58","987","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box59","794","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box60","845","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box61","808","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box62","398","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box63","248","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box64","359","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box65","744","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box66","188","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box67","242","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box68","936","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box69","367","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box70","536","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box71","364","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box72","365","0","Big"));
		Rows.Add(new GSDistanceConfigRow("Box73","294","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box74","414","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box75","926","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box76","439","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box77","493","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box78","212","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box79","741","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box80","206","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box81","421","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box82","253","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box83","616","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box84","283","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box85","742","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box86","929","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box87","986","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box88","301","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box89","964","0","Big"));
		Rows.Add(new GSDistanceConfigRow("Box90","884","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box91","252","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box92","920","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box93","321","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box94","859","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box95","836","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box96","609","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box97","794","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box98","531","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box99","883","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box100","802","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box101","790","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box102","521","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box103","708","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box104","816","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box105","902","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box106","673","0","Big"));
		Rows.Add(new GSDistanceConfigRow("Box107","633","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box108","157","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box109","948","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box110","367","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box111","660","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box112","444","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box113","840","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box114","960","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box115","424","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box116","633","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box117","795","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box118","480","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box119","664","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box120","628","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box121","177","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box122","184","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box123","390","0","Big"));
		Rows.Add(new GSDistanceConfigRow("Box124","334","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box125","399","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box126","733","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box127","521","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box128","698","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box129","424","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box130","639","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box131","157","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box132","717","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box133","722","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box134","192","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box135","690","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box136","870","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box137","193","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box138","832","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box139","285","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box140","673","0","Big"));
		Rows.Add(new GSDistanceConfigRow("Box141","492","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box142","515","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box143","579","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box144","991","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box145","345","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box146","188","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box147","971","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box148","278","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box149","640","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box150","298","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box151","550","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box152","798","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box153","525","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box154","867","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box155","998","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box156","558","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box157","588","0","Big"));
		Rows.Add(new GSDistanceConfigRow("Box158","594","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box159","303","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box160","369","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box161","167","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box162","413","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box163","464","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box164","722","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box165","285","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box166","627","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box167","815","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box168","719","0","Small"));
		Rows.Add(new GSDistanceConfigRow("Box169","253","0","Normal"));
		Rows.Add(new GSDistanceConfigRow("Box170","975","0","Small"));
		// This is the last row, at index 170, so Rows ends with Count 171, one entry per rowIds
		// member.
		Rows.Add(new GSDistanceConfigRow("Box171","339","0","Small"));
    }
	/// <summary>
	/// The constructor fills this list once. It is public and mutable, so any code can add, remove
	/// or reorder entries, and doing so would break the enum-to-index mapping that every lookup
	/// relies on.
	/// </summary>
	public List<GSDistanceConfigRow> Rows = new List<GSDistanceConfigRow>();

	/// <summary>
	/// Holder for the singleton. The runtime creates its static field the first time the class is
	/// used, which happens on the first read of Instance, and it runs that initialization once even
	/// when several threads call at the same time.
	/// </summary>
	class NestedGSDistanceConfig
	{
		/// <summary>
		/// An explicit static constructor, even an empty one, stops the type from being marked
		/// beforefieldinit. As a result, the instance is built on first access rather than at a
		/// time the runtime chooses.
		/// </summary>
		static NestedGSDistanceConfig()
		{
		}

		/// <summary>
		/// Built once. Readonly keeps this reference fixed, but the object's Rows list can still be
		/// changed.
		/// </summary>
		internal static readonly GSDistanceConfig instance = new GSDistanceConfig();
	}
	/// <summary>
	/// Single entry point to the table. Every call returns the same object, and the first call pays
	/// the cost of building all 171 rows.
	/// </summary>
	public static GSDistanceConfig Instance
	{
		get
		{
			return NestedGSDistanceConfig.instance;
		}
	}
	
    /// <summary>
    /// Parses the text as a rowIds member name, case-sensitively, and uses the resulting number as
    /// the list index; for example, "Box3" gives 2, which is the third row added. Enum.Parse also
    /// accepts numeric text, so "5" returns Box6's row. A null, empty or unknown name makes
    /// Enum.Parse throw ArgumentException or a subclass of it, which the catch logs before the
    /// method returns null. The row comes back as IGoogle2uRow for generic callers; GetRow returns
    /// the concrete type.
    /// </summary>
    public IGoogle2uRow GetGenRow(string in_RowString)
    {
        IGoogle2uRow row = null;
        try
        {
			// Numeric text outside 0–170 parses to an undefined enum value. The list indexer then
			// throws ArgumentOutOfRangeException, which is also an ArgumentException, so it is
			// caught and logged with the same message.
			row = Rows[(int)System.Enum.Parse(typeof(rowIds), in_RowString)];
        } 
        catch(System.ArgumentException)
        {
            // The message refers to the rowIds enumeration even when the cause was an out-of-range
            // number rather than a bad name.
            Debug.LogError(in_RowString+" is not a member of the rowIds enumeration.");
        }
        // Still null when the catch ran, so callers must check the result before using it.
        return row;
    }

    /// <summary>
    /// Uses the enum's number as the index directly, with no parsing, so rowIds.Box10 (9) gives the
    /// tenth row added.
    /// </summary>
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

    /// <summary>
    /// Same lookup as the enum overload of GetGenRow, but typed as GSDistanceConfigRow so callers
    /// can read its fields without a cast.
    /// </summary>
    public GSDistanceConfigRow GetRow(rowIds in_RowID)
    {
        GSDistanceConfigRow row = null;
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
	
    /// <summary>
    /// Concrete-typed counterpart of the text overload of GetGenRow: same parse, same index, and
    /// the same logging and null result when a name does not parse.
    /// </summary>
    public GSDistanceConfigRow GetRow(string in_RowString)
    {
        GSDistanceConfigRow row = null;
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
