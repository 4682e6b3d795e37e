using System.Collections.Generic;
using System;

/// <summary>
/// excelから指定した行のシートを生成します
/// </summary>

[Serializable]
public class AIDecks_Data_Sheet : SheetBase
{
	public string name = string.Empty;
	public List< AIDecks_Data_Param > list = new List<AIDecks_Data_Param>();

	public override string Name { get { return name; } }

	public override ParamBase GetParam(int idx)
	{
		// Returns the first row with this id, or null.
		return list.Find((AIDecks_Data_Param rhs) => { return rhs.ID == idx; });
	}
}
/// <summary>
/// excelから指定したシートの行を生成します
/// </summary>
[Serializable]
public class AIDecks_Data_Param : ParamBase
{
	/// <summary>
	/// The AI row's id whose LRIG and deck this is.
	/// </summary>
	public int id;
	public int lrig;
	/// <summary>
	/// Card ids of the deck: signi, spells and arts.
	/// </summary>
	public List<int> cards = new List<int>();

	public override int ID { get { return id; } }
}

/// <summary>
/// 生成されたデータクラスです。直接編集はしないでください
/// </summary>
public class AIDecks_Data : ObdenexData
{
	public List<AIDecks_Data_Sheet> sheets = new List<AIDecks_Data_Sheet>();
	
	public override SheetBase GetSheet(int idx)
	{
		return sheets[idx];
	}
	
	public override SheetBase GetSheet(string sheetName)
	{
		return sheets.Find((AIDecks_Data_Sheet rhs) => { return rhs.Name.Equals(sheetName); });
	}
}
