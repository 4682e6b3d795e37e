/*
 * Holds rows with a kind, feed URL, caption, tag and a message index range, in named sheets inside
 * SNS_Data. A caller picks a sheet, then a row by id.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// excelから指定した行のシートを生成します
/// </summary>

[Serializable]
public class SNS_Data_Sheet : SheetBase
{
	public string name = string.Empty;
	public List< SNS_Data_Param > list = new List<SNS_Data_Param>();

	public override string Name { get { return name; } }

	public override ParamBase GetParam(int idx)
	{
		return list.Find((SNS_Data_Param rhs) => { return rhs.ID == idx; });
	}
}

/// <summary>
/// excelから指定したシートの行を生成します
/// </summary>
[Serializable]
public class SNS_Data_Param : ParamBase
{
	public int id;
	public string snsKind;
	public string feedUrl;
	public string caption;
	/// <summary>
	/// messageStartIdx and messageEndIdx are plain ints, and nothing here checks their order or
	/// range.
	/// </summary>
	public int messageStartIdx;
	public int messageEndIdx;
	public string tag;

	/// <summary>
	/// The lookup key is id, so GetParam(2) returns the row with id 2.
	/// </summary>
	public override int ID { get { return id; } }
}

/// <summary>
/// 生成されたデータクラスです。直接編集はしないでください
/// </summary>
public class SNS_Data : ObdenexData
{
	public List<SNS_Data_Sheet> sheets = new List<SNS_Data_Sheet>();
	
	public override SheetBase GetSheet(int idx)
	{
		return sheets[idx];
	}
	
	public override SheetBase GetSheet(string sheetName)
	{
		return sheets.Find((SNS_Data_Sheet rhs) => { return rhs.Name.Equals(sheetName); });
	}
}
