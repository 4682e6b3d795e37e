/*
 * Holds drop rows with an item id, main and sub params, an amount, a max and text, in named sheets
 * inside TAC_drop_Data. A caller picks a sheet, then a row through GetParam.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// excelから指定した行のシートを生成します
/// </summary>

[Serializable]
public class TAC_drop_Data_Sheet : SheetBase
{
	public string name = string.Empty;
	public List< TAC_drop_Data_Param > list = new List<TAC_drop_Data_Param>();

	public override string Name { get { return name; } }

	public override ParamBase GetParam(int idx)
	{
		return list.Find((TAC_drop_Data_Param rhs) => { return rhs.ID == idx; });
	}
}

/// <summary>
/// excelから指定したシートの行を生成します
/// </summary>
[Serializable]
public class TAC_drop_Data_Param : ParamBase
{
	public int rate;
	public int item_0_id;
	public int item_0_main_param;
	public int item_0_sub_param;
	public int item_0_amount;
	public int item_0_max;
	public string desc;
	public string desc_jp;
	public string desc_tw;

	/// <summary>
	/// The key is rate, not an id, so GetParam(50) returns the first row whose rate is 50, and rows
	/// that share a rate hide all but the first.
	/// </summary>
	public override int ID { get { return rate; } }
}

/// <summary>
/// 生成されたデータクラスです。直接編集はしないでください
/// </summary>
public class TAC_drop_Data : ObdenexData
{
	public List<TAC_drop_Data_Sheet> sheets = new List<TAC_drop_Data_Sheet>();
	
	public override SheetBase GetSheet(int idx)
	{
		return sheets[idx];
	}
	
	public override SheetBase GetSheet(string sheetName)
	{
		return sheets.Find((TAC_drop_Data_Sheet rhs) => { return rhs.Name.Equals(sheetName); });
	}
}
