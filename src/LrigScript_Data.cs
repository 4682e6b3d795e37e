/*
 * LrigScript_Data holds named sheets of LrigScript_Data_Param rows. Lookups go from the container
 * to a sheet by index or name, then from the sheet to a row by ID.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// excelから指定した行のシートを生成します
/// </summary>

[Serializable]
public class LrigScript_Data_Sheet : SheetBase
{
	public string name = string.Empty;
	public List< LrigScript_Data_Param > list = new List<LrigScript_Data_Param>();

	public override string Name { get { return name; } }

	public override ParamBase GetParam(int idx)
	{
		// idx is compared with each row's ID and is not used as a list position. The first match
		// wins, and the result is null if no row matches.
		return list.Find((LrigScript_Data_Param rhs) => { return rhs.ID == idx; });
	}
}

/// <summary>
/// 生成されたデータクラスです。直接編集はしないでください
/// </summary>
public class LrigScript_Data : ObdenexData
{
	public List<LrigScript_Data_Sheet> sheets = new List<LrigScript_Data_Sheet>();
	
	public override SheetBase GetSheet(int idx)
	{
		return sheets[idx];
	}
	
	public override SheetBase GetSheet(string sheetName)
	{
		return sheets.Find((LrigScript_Data_Sheet rhs) => { return rhs.Name.Equals(sheetName); });
	}
}
