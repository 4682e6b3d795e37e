/*
 * Holds stage rows with cost, AI, background and music ids, fixed exp, ena and gold rewards, three
 * reward ids, and text with _tw variants, in named sheets inside TAC_Stages_Data. Callers pick a
 * sheet, then a stage by stage_id.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// excelから指定した行のシートを生成します
/// </summary>

[Serializable]
public class TAC_Stages_Data_Sheet : SheetBase
{
	public string name = string.Empty;
	public List< TAC_Stages_Data_Param > list = new List<TAC_Stages_Data_Param>();

	public override string Name { get { return name; } }

	public override ParamBase GetParam(int idx)
	{
		return list.Find((TAC_Stages_Data_Param rhs) => { return rhs.ID == idx; });
	}
}

/// <summary>
/// excelから指定したシートの行を生成します
/// </summary>
[Serializable]
public class TAC_Stages_Data_Param : ParamBase
{
	public int stage_id;
	public string difficult;
	public int cost;
	public int AI;
	public int wixoss;
	public int reward_exp;
	public int reward_ena;
	public int reward_gold;
	public int bgimg_id;
	public string bgm_id;
	/// <summary>
	/// reward3, reward2 and reward1 are three separate int fields, declared in that descending
	/// order.
	/// </summary>
	public int reward3;
	public int reward2;
	public int reward1;
	public string name;
	public string chara_res;
	public string chara_name;
	public string chara_name_tw;
	public int diff;
	public string comment1;
	public string comment1_tw;
	public string comment2;
	public string comment2_tw;
	public string comment3;
	public string comment3_tw;

	/// <summary>
	/// stage_id is the key, and GetParam returns the first row with it, or null.
	/// </summary>
	public override int ID { get { return stage_id; } }
}

/// <summary>
/// 生成されたデータクラスです。直接編集はしないでください
/// </summary>
public class TAC_Stages_Data : ObdenexData
{
	public List<TAC_Stages_Data_Sheet> sheets = new List<TAC_Stages_Data_Sheet>();
	
	public override SheetBase GetSheet(int idx)
	{
		return sheets[idx];
	}
	
	public override SheetBase GetSheet(string sheetName)
	{
		// This is an exact, case-sensitive match on the sheet name, and it returns null if none
		// matches.
		return sheets.Find((TAC_Stages_Data_Sheet rhs) => { return rhs.Name.Equals(sheetName); });
	}
}
