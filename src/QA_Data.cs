/*
 * QA_Data holds named QA_Data_Sheet objects of QA_Data_Param rows. A sheet is chosen by position
 * or name, and a row in it by ID.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// excelから指定した行のシートを生成します
/// </summary>

[Serializable]
public class QA_Data_Sheet : SheetBase
{
	public string name = string.Empty;
	public List< QA_Data_Param > list = new List<QA_Data_Param>();

	public override string Name { get { return name; } }

	public override ParamBase GetParam(int idx)
	{
		return list.Find((QA_Data_Param rhs) => { return rhs.ID == idx; });
	}
}

/// <summary>
/// 生成されたデータクラスです。直接編集はしないでください
/// </summary>
public class QA_Data : ObdenexData
{
	public List<QA_Data_Sheet> sheets = new List<QA_Data_Sheet>();
	
	public override SheetBase GetSheet(int idx)
	{
		return sheets[idx];
	}
	
	public override SheetBase GetSheet(string sheetName)
	{
		// The name comparison is exact and case-sensitive, so a null or unmatched name yields
		// null.
		return sheets.Find((QA_Data_Sheet rhs) => { return rhs.Name.Equals(sheetName); });
	}
}
