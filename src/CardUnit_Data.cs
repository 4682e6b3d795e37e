/*
 * Holds unit-card table rows in named sheets, each keeping its rows in a list that GetParam
 * searches by ID.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// excelから指定した行のシートを生成します
/// </summary>

[Serializable]
public class CardUnit_Data_Sheet : SheetBase
{
	public string name = string.Empty;
	public List< CardUnit_Data_Param > list = new List<CardUnit_Data_Param>();

	public override string Name { get { return name; } }

	public override ParamBase GetParam(int idx)
	{
		return list.Find((CardUnit_Data_Param rhs) => { return rhs.ID == idx; });
	}
}

/// <summary>
/// 生成されたデータクラスです。直接編集はしないでください
/// </summary>
public class CardUnit_Data : ObdenexData
{
	public List<CardUnit_Data_Sheet> sheets = new List<CardUnit_Data_Sheet>();
	
	public override SheetBase GetSheet(int idx)
	{
		// Indexes the list directly, so an index outside 0 to Count-1 throws instead of returning
		// null.
		return sheets[idx];
	}
	
	public override SheetBase GetSheet(string sheetName)
	{
		// The name match is case-sensitive, and no match gives null.
		return sheets.Find((CardUnit_Data_Sheet rhs) => { return rhs.Name.Equals(sheetName); });
	}
}
