/*
 * Reward_Data keeps named Reward_Data_Sheet objects, each with a list of Reward_Data_Param rows.
 * Callers fetch a sheet by position or name, then a row by ID.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// excelから指定した行のシートを生成します
/// </summary>

[Serializable]
public class Reward_Data_Sheet : SheetBase
{
	public string name = string.Empty;
	public List< Reward_Data_Param > list = new List<Reward_Data_Param>();

	public override string Name { get { return name; } }

	public override ParamBase GetParam(int idx)
	{
		// Returns the first row whose ID matches, so later rows with the same ID are never
		// reached.
		return list.Find((Reward_Data_Param rhs) => { return rhs.ID == idx; });
	}
}

/// <summary>
/// 生成されたデータクラスです。直接編集はしないでください
/// </summary>
public class Reward_Data : ObdenexData
{
	public List<Reward_Data_Sheet> sheets = new List<Reward_Data_Sheet>();
	
	public override SheetBase GetSheet(int idx)
	{
		return sheets[idx];
	}
	
	public override SheetBase GetSheet(string sheetName)
	{
		return sheets.Find((Reward_Data_Sheet rhs) => { return rhs.Name.Equals(sheetName); });
	}
}
