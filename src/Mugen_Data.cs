/*
 * Holds rows of type, from/to bounds and stage strings, keyed by idx, in named sheets inside
 * Mugen_Data. A caller picks a sheet, then a row through GetParam.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// excelから指定した行のシートを生成します
/// </summary>

[Serializable]
public class Mugen_Data_Sheet : SheetBase
{
	public string name = string.Empty;
	public List< Mugen_Data_Param > list = new List<Mugen_Data_Param>();

	public override string Name { get { return name; } }

	public override ParamBase GetParam(int idx)
	{
		return list.Find((Mugen_Data_Param rhs) => { return rhs.ID == idx; });
	}
}

/// <summary>
/// excelから指定したシートの行を生成します
/// </summary>
[Serializable]
public class Mugen_Data_Param : ParamBase
{
	public int idx;
	public int type;
	public int from;
	public int to;
	/// <summary>
	/// stage_id and stage_rate are stored as strings and are not parsed by these classes.
	/// </summary>
	public string stage_id;
	public string stage_rate;

	/// <summary>
	/// GetParam(5) finds the row whose idx field is 5, whatever its list position.
	/// </summary>
	public override int ID { get { return idx; } }
}

/// <summary>
/// 生成されたデータクラスです。直接編集はしないでください
/// </summary>
public class Mugen_Data : ObdenexData
{
	public List<Mugen_Data_Sheet> sheets = new List<Mugen_Data_Sheet>();
	
	public override SheetBase GetSheet(int idx)
	{
		return sheets[idx];
	}
	
	public override SheetBase GetSheet(string sheetName)
	{
		return sheets.Find((Mugen_Data_Sheet rhs) => { return rhs.Name.Equals(sheetName); });
	}
}
