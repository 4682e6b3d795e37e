using System.Collections.Generic;
using System;

/// <summary>
/// excelから指定した行のシートを生成します
/// </summary>

[Serializable]
public class Banner_Data_Sheet : SheetBase
{
	public string name = string.Empty;
	/// <summary>
	/// Rows are searched by banner_id.
	/// </summary>
	public List< Banner_Data_Param > list = new List<Banner_Data_Param>();

	public override string Name { get { return name; } }

	public override ParamBase GetParam(int idx)
	{
		// The argument is a banner_id; returns null if no row matches.
		return list.Find((Banner_Data_Param rhs) => { return rhs.ID == idx; });
	}
}

/// <summary>
/// 生成されたデータクラスです。直接編集はしないでください
/// </summary>
public class Banner_Data : ObdenexData
{
	public List<Banner_Data_Sheet> sheets = new List<Banner_Data_Sheet>();
	
	public override SheetBase GetSheet(int idx)
	{
		// Throws on an out-of-range index.
		return sheets[idx];
	}
	
	public override SheetBase GetSheet(string sheetName)
	{
		// Exact name match, or null.
		return sheets.Find((Banner_Data_Sheet rhs) => { return rhs.Name.Equals(sheetName); });
	}
}
