/*
 * Holds rows that link a starter_id to a card_id and an amount, with names, in named sheets inside
 * Starterpack_Data. Callers pick a sheet, then a row by starter_id.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// excelから指定した行のシートを生成します
/// </summary>

[Serializable]
public class Starterpack_Data_Sheet : SheetBase
{
	public string name = string.Empty;
	public List< Starterpack_Data_Param > list = new List<Starterpack_Data_Param>();

	public override string Name { get { return name; } }

	public override ParamBase GetParam(int idx)
	{
		return list.Find((Starterpack_Data_Param rhs) => { return rhs.ID == idx; });
	}
}

/// <summary>
/// excelから指定したシートの行を生成します
/// </summary>
[Serializable]
public class Starterpack_Data_Param : ParamBase
{
	public int starter_id;
	public int card_id;
	public string name;
	public string name_tw;
	public int amount;

	/// <summary>
	/// Lookup is by starter_id, so if several rows share one starter_id, GetParam returns only the
	/// first of them.
	/// </summary>
	public override int ID { get { return starter_id; } }
}

/// <summary>
/// 生成されたデータクラスです。直接編集はしないでください
/// </summary>
public class Starterpack_Data : ObdenexData
{
	public List<Starterpack_Data_Sheet> sheets = new List<Starterpack_Data_Sheet>();
	
	public override SheetBase GetSheet(int idx)
	{
		return sheets[idx];
	}
	
	public override SheetBase GetSheet(string sheetName)
	{
		// This is an exact, case-sensitive sheet name match, and it returns null when no name
		// matches.
		return sheets.Find((Starterpack_Data_Sheet rhs) => { return rhs.Name.Equals(sheetName); });
	}
}
