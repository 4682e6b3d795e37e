/*
 * Holds rows of a required item, amount, rate and cost_sp with a DESC text, in named sheets inside
 * Strengthen_Data. Callers get a sheet by index or name, then a row by id.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// excelから指定した行のシートを生成します
/// </summary>

[Serializable]
public class Strengthen_Data_Sheet : SheetBase
{
	public string name = string.Empty;
	public List< Strengthen_Data_Param > list = new List<Strengthen_Data_Param>();

	public override string Name { get { return name; } }

	public override ParamBase GetParam(int idx)
	{
		// This is a linear search on ID, so rows after the first match are never returned.
		return list.Find((Strengthen_Data_Param rhs) => { return rhs.ID == idx; });
	}
}

/// <summary>
/// excelから指定したシートの行を生成します
/// </summary>
[Serializable]
public class Strengthen_Data_Param : ParamBase
{
	public int id;
	public string DESC;
	public int req_item;
	public int amount;
	public int rate;
	public int cost_sp;

	/// <summary>
	/// id is the key, and req_item is a separate field that is not searched.
	/// </summary>
	public override int ID { get { return id; } }
}

/// <summary>
/// 生成されたデータクラスです。直接編集はしないでください
/// </summary>
public class Strengthen_Data : ObdenexData
{
	public List<Strengthen_Data_Sheet> sheets = new List<Strengthen_Data_Sheet>();
	
	public override SheetBase GetSheet(int idx)
	{
		return sheets[idx];
	}
	
	public override SheetBase GetSheet(string sheetName)
	{
		return sheets.Find((Strengthen_Data_Sheet rhs) => { return rhs.Name.Equals(sheetName); });
	}
}
