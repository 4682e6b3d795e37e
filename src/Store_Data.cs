/*
 * Holds store rows with display text, an image id, billing type, price, goods and exchange-limit
 * fields, in named sheets inside Store_Data. A caller takes a sheet by index or name, then a row
 * by store_id.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// excelから指定した行のシートを生成します
/// </summary>

[Serializable]
public class Store_Data_Sheet : SheetBase
{
	public string name = string.Empty;
	public List< Store_Data_Param > list = new List<Store_Data_Param>();

	public override string Name { get { return name; } }

	public override ParamBase GetParam(int idx)
	{
		return list.Find((Store_Data_Param rhs) => { return rhs.ID == idx; });
	}
}

/// <summary>
/// excelから指定したシートの行を生成します
/// </summary>
[Serializable]
public class Store_Data_Param : ParamBase
{
	public int store_id;
	public string name;
	public string name_tw;
	public string image_id;
	public int itemID;
	public string bill_type;
	public int price;
	public int store_type;
	public int goods_id;
	public int count;
	/// <summary>
	/// exchange_limit_type and exchange_limit_num are plain ints and are not interpreted by these
	/// classes.
	/// </summary>
	public int exchange_limit_type;
	public int exchange_limit_num;
	public int cp_goods_id;
	public string description;
	public string description_tw;

	/// <summary>
	/// store_id is the key, while itemID, goods_id and cp_goods_id are ordinary data fields.
	/// </summary>
	public override int ID { get { return store_id; } }
}

/// <summary>
/// 生成されたデータクラスです。直接編集はしないでください
/// </summary>
public class Store_Data : ObdenexData
{
	public List<Store_Data_Sheet> sheets = new List<Store_Data_Sheet>();
	
	public override SheetBase GetSheet(int idx)
	{
		return sheets[idx];
	}
	
	public override SheetBase GetSheet(string sheetName)
	{
		return sheets.Find((Store_Data_Sheet rhs) => { return rhs.Name.Equals(sheetName); });
	}
}
