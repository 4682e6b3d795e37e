/*
 * Stores numbered text entries, each with a text_jp and a text_tw string, in named sheets inside
 * String_Data. A caller picks a sheet, then fetches an entry by id.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// excelから指定した行のシートを生成します
/// </summary>

[Serializable]
public class String_Data_Sheet : SheetBase
{
	public string name = string.Empty;
	public List< String_Data_Param > list = new List<String_Data_Param>();

	public override string Name { get { return name; } }

	public override ParamBase GetParam(int idx)
	{
		// Each lookup scans the list from the start, so the cost grows with the sheet's row count.
		return list.Find((String_Data_Param rhs) => { return rhs.ID == idx; });
	}
}

/// <summary>
/// excelから指定したシートの行を生成します
/// </summary>
[Serializable]
public class String_Data_Param : ParamBase
{
	public int id;
	public string text_jp;
	public string text_tw;

	/// <summary>
	/// GetParam(10) returns the entry whose id is 10, whatever its position.
	/// </summary>
	public override int ID { get { return id; } }
}

/// <summary>
/// 生成されたデータクラスです。直接編集はしないでください
/// </summary>
public class String_Data : ObdenexData
{
	public List<String_Data_Sheet> sheets = new List<String_Data_Sheet>();
	
	public override SheetBase GetSheet(int idx)
	{
		return sheets[idx];
	}
	
	public override SheetBase GetSheet(string sheetName)
	{
		return sheets.Find((String_Data_Sheet rhs) => { return rhs.Name.Equals(sheetName); });
	}
}
