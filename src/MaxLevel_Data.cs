/*
 * Pairs each rarity value with a maxLv in MaxLevel_Data_Param rows, which are grouped into named
 * sheets inside MaxLevel_Data. A caller selects a sheet, then passes a rarity to GetParam to get
 * the matching row.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// excelから指定した行のシートを生成します
/// </summary>

[Serializable]
public class MaxLevel_Data_Sheet : SheetBase
{
	public string name = string.Empty;
	public List< MaxLevel_Data_Param > list = new List<MaxLevel_Data_Param>();

	public override string Name { get { return name; } }

	public override ParamBase GetParam(int idx)
	{
		return list.Find((MaxLevel_Data_Param rhs) => { return rhs.ID == idx; });
	}
}

/// <summary>
/// excelから指定したシートの行を生成します
/// </summary>
[Serializable]
public class MaxLevel_Data_Param : ParamBase
{
	public int rarity;
	public int maxLv;

	/// <summary>
	/// Rarity is the key, so GetParam(3) returns the first row with rarity 3, not the row at
	/// position 3.
	/// </summary>
	public override int ID { get { return rarity; } }
}

/// <summary>
/// 生成されたデータクラスです。直接編集はしないでください
/// </summary>
public class MaxLevel_Data : ObdenexData
{
	public List<MaxLevel_Data_Sheet> sheets = new List<MaxLevel_Data_Sheet>();
	
	public override SheetBase GetSheet(int idx)
	{
		return sheets[idx];
	}
	
	public override SheetBase GetSheet(string sheetName)
	{
		return sheets.Find((MaxLevel_Data_Sheet rhs) => { return rhs.Name.Equals(sheetName); });
	}
}
