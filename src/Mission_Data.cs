/*
 * Mission_Data holds named Mission_Data_Sheet objects, each a list of Mission_Data_Param rows.
 * Callers select a sheet by index or name and then a row by ID.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// excelから指定した行のシートを生成します
/// </summary>

[Serializable]
public class Mission_Data_Sheet : SheetBase
{
	public string name = string.Empty;
	public List< Mission_Data_Param > list = new List<Mission_Data_Param>();

	public override string Name { get { return name; } }

	public override ParamBase GetParam(int idx)
	{
		// Scans the rows until one has an ID equal to idx, and returns null when none does.
		return list.Find((Mission_Data_Param rhs) => { return rhs.ID == idx; });
	}
}

/// <summary>
/// 生成されたデータクラスです。直接編集はしないでください
/// </summary>
public class Mission_Data : ObdenexData
{
	public List<Mission_Data_Sheet> sheets = new List<Mission_Data_Sheet>();
	
	public override SheetBase GetSheet(int idx)
	{
		return sheets[idx];
	}
	
	public override SheetBase GetSheet(string sheetName)
	{
		return sheets.Find((Mission_Data_Sheet rhs) => { return rhs.Name.Equals(sheetName); });
	}
}
