/*
 * Holds rows of currency, price, amount and text fields in named Medal_Data_Sheet objects inside
 * Medal_Data. A caller picks a sheet by index or name, then a row by id.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// excelから指定した行のシートを生成します
/// </summary>

[Serializable]
public class Medal_Data_Sheet : SheetBase
{
	public string name = string.Empty;
	public List< Medal_Data_Param > list = new List<Medal_Data_Param>();

	public override string Name { get { return name; } }

	public override ParamBase GetParam(int idx)
	{
		// Rows are matched on id. With duplicate ids only the first is returned, and an unknown id
		// gives null.
		return list.Find((Medal_Data_Param rhs) => { return rhs.ID == idx; });
	}
}
/// <summary>
/// excelから指定したシートの行を生成します
/// </summary>
[Serializable]
public class Medal_Data_Param : ParamBase
{
	public int id;
	public string currency;
	public int price;
	public int wm_amount;
	public int bonus;
	public string name;
	public int product_Id;
	public string description;

	/// <summary>
	/// product_Id is kept separately and takes no part in lookup.
	/// </summary>
	public override int ID { get { return id; } }
}

/// <summary>
/// 生成されたデータクラスです。直接編集はしないでください
/// </summary>
public class Medal_Data : ObdenexData
{
	public List<Medal_Data_Sheet> sheets = new List<Medal_Data_Sheet>();
	
	public override SheetBase GetSheet(int idx)
	{
		return sheets[idx];
	}
	
	public override SheetBase GetSheet(string sheetName)
	{
		return sheets.Find((Medal_Data_Sheet rhs) => { return rhs.Name.Equals(sheetName); });
	}
}
