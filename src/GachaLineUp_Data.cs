using System.Collections.Generic;
using System;

/// <summary>
/// excelから指定した行のシートを生成します
/// </summary>

[Serializable]
public class GachaLineUp_Data_Sheet : SheetBase
{
	public string name = string.Empty;
	/// <summary>
	/// One sheet per line-up; each row is a card of it.
	/// </summary>
	public List< GachaLineUp_Data_Param > list = new List<GachaLineUp_Data_Param>();

	public override string Name { get { return name; } }

	public override ParamBase GetParam(int idx)
	{
		// Returns the first row with this id, or null.
		return list.Find((GachaLineUp_Data_Param rhs) => { return rhs.ID == idx; });
	}
}
/// <summary>
/// excelから指定したシートの行を生成します
/// </summary>
[Serializable]
public class GachaLineUp_Data_Param : ParamBase
{
	/// <summary>
	/// A CardUnit or CardSpell id.
	/// </summary>
	public int card_id;

	public override int ID { get { return card_id; } }
}

/// <summary>
/// 生成されたデータクラスです。直接編集はしないでください
/// </summary>
public class GachaLineUp_Data : ObdenexData
{
	public List<GachaLineUp_Data_Sheet> sheets = new List<GachaLineUp_Data_Sheet>();
	
	public override SheetBase GetSheet(int idx)
	{
		// Throws when the index is out of range.
		return sheets[idx];
	}
	
	public override SheetBase GetSheet(string sheetName)
	{
		// Null if no sheet has this exact name.
		return sheets.Find((GachaLineUp_Data_Sheet rhs) => { return rhs.Name.Equals(sheetName); });
	}
}
