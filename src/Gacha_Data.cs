using System.Collections.Generic;
using System;

/// <summary>
/// excelから指定した行のシートを生成します
/// </summary>

[Serializable]
public class Gacha_Data_Sheet : SheetBase
{
	public string name = string.Empty;
	/// <summary>
	/// Rows are searched in order by id.
	/// </summary>
	public List< Gacha_Data_Param > list = new List<Gacha_Data_Param>();

	public override string Name { get { return name; } }

	public override ParamBase GetParam(int idx)
	{
		// Returns the first row with this id, or null.
		return list.Find((Gacha_Data_Param rhs) => { return rhs.ID == idx; });
	}
}
/// <summary>
/// excelから指定したシートの行を生成します
/// </summary>
[Serializable]
public class Gacha_Data_Param : ParamBase
{
	public int id;
	/// <summary>
	/// The shop tab the row belongs to, by the tab's name ("WM" or "SP").
	/// </summary>
	public string currency;
	/// <summary>
	/// The rarity drawn, which is also the row's slot in the line-up popup.
	/// </summary>
	public int rarity;
	/// <summary>
	/// Chance of drawing this rarity; zero or less hides the row.
	/// </summary>
	public float probability;
	/// <summary>
	/// Name of the GachaLineUp sheet holding the cards of this rarity.
	/// </summary>
	public string lineup;

	public override int ID { get { return id; } }
}

/// <summary>
/// 生成されたデータクラスです。直接編集はしないでください
/// </summary>
public class Gacha_Data : ObdenexData
{
	public List<Gacha_Data_Sheet> sheets = new List<Gacha_Data_Sheet>();
	
	public override SheetBase GetSheet(int idx)
	{
		// Throws when the index is out of range.
		return sheets[idx];
	}
	
	public override SheetBase GetSheet(string sheetName)
	{
		// Null if no sheet has this exact name.
		return sheets.Find((Gacha_Data_Sheet rhs) => { return rhs.Name.Equals(sheetName); });
	}
}
