/*
 * Stores a tooltip and a tooltip_tw string for each id, in named sheets inside Tooltip_Data.
 * Callers pick a sheet by index or name, then a row by id.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// excelから指定した行のシートを生成します
/// </summary>

[Serializable]
public class Tooltip_Data_Sheet : SheetBase
{
	public string name = string.Empty;
	public List< Tooltip_Data_Param > list = new List<Tooltip_Data_Param>();

	public override string Name { get { return name; } }

	public override ParamBase GetParam(int idx)
	{
		// An id with no row gives null rather than an exception.
		return list.Find((Tooltip_Data_Param rhs) => { return rhs.ID == idx; });
	}
}

/// <summary>
/// excelから指定したシートの行を生成します
/// </summary>
[Serializable]
public class Tooltip_Data_Param : ParamBase
{
	public int id;
	public string tooltip;
	public string tooltip_tw;

	public override int ID { get { return id; } }
}

/// <summary>
/// 生成されたデータクラスです。直接編集はしないでください
/// </summary>
public class Tooltip_Data : ObdenexData
{
	public List<Tooltip_Data_Sheet> sheets = new List<Tooltip_Data_Sheet>();
	
	public override SheetBase GetSheet(int idx)
	{
		// Throws ArgumentOutOfRangeException when idx is outside 0 to Count-1.
		return sheets[idx];
	}
	
	public override SheetBase GetSheet(string sheetName)
	{
		return sheets.Find((Tooltip_Data_Sheet rhs) => { return rhs.Name.Equals(sheetName); });
	}
}
