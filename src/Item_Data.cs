/*
 * Item_Data holds named Item_Data_Sheet objects, and each sheet holds Item_Data_Param rows. A
 * caller picks a sheet by position or name, then a row by ID.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// excelから指定した行のシートを生成します
/// </summary>

[Serializable]
public class Item_Data_Sheet : SheetBase
{
	public string name = string.Empty;
	public List< Item_Data_Param > list = new List<Item_Data_Param>();

	public override string Name { get { return name; } }

	public override ParamBase GetParam(int idx)
	{
		// This is a linear scan of the list that returns the first row whose ID equals idx, or
		// null if none does.
		return list.Find((Item_Data_Param rhs) => { return rhs.ID == idx; });
	}
}

/// <summary>
/// 生成されたデータクラスです。直接編集はしないでください
/// </summary>
public class Item_Data : ObdenexData
{
	public List<Item_Data_Sheet> sheets = new List<Item_Data_Sheet>();
	
	public override SheetBase GetSheet(int idx)
	{
		return sheets[idx];
	}
	
	public override SheetBase GetSheet(string sheetName)
	{
		return sheets.Find((Item_Data_Sheet rhs) => { return rhs.Name.Equals(sheetName); });
	}
}
