using System.Collections.Generic;
using System;

/// <summary>
/// excelから指定した行のシートを生成します
/// </summary>

[Serializable]
public class AI_Data_Sheet : SheetBase
{
	public string name = string.Empty;
	/// <summary>
	/// Rows are searched in order by id.
	/// </summary>
	public List< AI_Data_Param > list = new List<AI_Data_Param>();

	public override string Name { get { return name; } }

	public override ParamBase GetParam(int idx)
	{
		// Returns the first row with this id, or null.
		return list.Find((AI_Data_Param rhs) => { return rhs.ID == idx; });
	}
}
/// <summary>
/// excelから指定したシートの行を生成します
/// </summary>
[Serializable]
public class AI_Data_Param : ParamBase
{
	public int id;
	/// <summary>
	/// Order of tries: 3 spell/signi/arts, 2 arts/signi/spell, anything else signi/arts/spell.
	/// </summary>
	public int AI_Type;
	/// <summary>
	/// Percent chance (0-100) that an arts card is tried.
	/// </summary>
	public float Arts_Rate;
	/// <summary>
	/// 2 picks the most expensive card of a role, 0 the cheapest, anything else the median.
	/// </summary>
	public int Cost_Priority;
	public int Tank_SIGN;
	public int Dealer_SIGN;
	public int Heal_SIGN;
	/// <summary>
	/// Target sort codes: 0 random, 1 lowest HP, 2 highest HP, 3 largest x, 4 median x, 5 highest
	/// attack, 6 highest defense.
	/// </summary>
	public int Spell_BUFF_Type;
	public int Spell_DD_Type;
	/// <summary>
	/// The enemy cap is Summon_max + 1, under a hard cap of 5.
	/// </summary>
	public int Summon_max;
	/// <summary>
	/// AI mana per second.
	/// </summary>
	public float WP_Charge;
	/// <summary>
	/// Seconds between AI actions.
	/// </summary>
	public float WaitTime;

	/// <summary>
	/// Lookup key; duplicate ids make later rows unreachable.
	/// </summary>
	public override int ID { get { return id; } }
}

/// <summary>
/// 生成されたデータクラスです。直接編集はしないでください
/// </summary>
public class AI_Data : ObdenexData
{
	public List<AI_Data_Sheet> sheets = new List<AI_Data_Sheet>();
	
	public override SheetBase GetSheet(int idx)
	{
		// Throws when the index is out of range.
		return sheets[idx];
	}
	
	public override SheetBase GetSheet(string sheetName)
	{
		// Null if no sheet has this exact name.
		return sheets.Find((AI_Data_Sheet rhs) => { return rhs.Name.Equals(sheetName); });
	}
}
