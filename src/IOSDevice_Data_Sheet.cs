/*
 * Holds one named sheet of IOSDevice rows, each keyed by its id field, and finds a row by that id
 * for callers working through SheetBase and ParamBase.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// excelから指定した行のシートを生成します
/// </summary>

[Serializable]
public class IOSDevice_Data_Sheet : SheetBase
{
	public string name = string.Empty;
	public List< IOSDevice_Data_Param > list = new List<IOSDevice_Data_Param>();

	public override string Name { get { return name; } }

	public override ParamBase GetParam(int idx)
	{
		// A linear search that returns null when no row has that id, and the first row when ids
		// repeat.
		return list.Find((IOSDevice_Data_Param rhs) => { return rhs.ID == idx; });
	}
}
/// <summary>
/// excelから指定したシートの行を生成します
/// </summary>
[Serializable]
public class IOSDevice_Data_Param : ParamBase
{
	public int id;

	public override int ID { get { return id; } }
}
