/*
 * Holds stage rows with cost, AI, background and music ids, fixed exp, ena and gold rewards, eight
 * card drops, eight item drops, and name and comment text with _tw variants, in named sheets
 * inside Stages_Data. A caller chooses a sheet by index or name, then a stage by stage_id through
 * GetParam, which is a linear search.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// excelから指定した行のシートを生成します
/// </summary>

[Serializable]
public class Stages_Data_Sheet : SheetBase
{
	public string name = string.Empty;
	public List< Stages_Data_Param > list = new List<Stages_Data_Param>();

	public override string Name { get { return name; } }

	public override ParamBase GetParam(int idx)
	{
		return list.Find((Stages_Data_Param rhs) => { return rhs.ID == idx; });
	}
}

/// <summary>
/// excelから指定したシートの行を生成します
/// </summary>
[Serializable]
public class Stages_Data_Param : ParamBase
{
	public int stage_id;
	/// <summary>
	/// area and step are stored with the stage but take no part in lookup.
	/// </summary>
	public int area;
	public int step;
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
	/// Card drops come as eight numbered slots, each a card id followed by its own float rate.
	/// </summary>
	public int reward_card1;
	public float reward_rate_card1;
	public int reward_card2;
	public float reward_rate_card2;
	public int reward_card3;
	public float reward_rate_card3;
	public int reward_card4;
	public float reward_rate_card4;
	public int reward_card5;
	public float reward_rate_card5;
	public int reward_card6;
	public float reward_rate_card6;
	public int reward_card7;
	public float reward_rate_card7;
	public int reward_card8;
	public float reward_rate_card8;
	/// <summary>
	/// Item drops come as eight numbered slots, each an item id, a float rate and an int amount.
	/// </summary>
	public int reward_item1;
	public float reward_item_rate1;
	public int reward_item_amount1;
	public int reward_item2;
	public float reward_item_rate2;
	public int reward_item_amount2;
	public int reward_item3;
	public float reward_item_rate3;
	public int reward_item_amount3;
	public int reward_item4;
	public float reward_item_rate4;
	public int reward_item_amount4;
	public int reward_item5;
	public float reward_item_rate5;
	public int reward_item_amount5;
	public int reward_item6;
	public float reward_item_rate6;
	public int reward_item_amount6;
	public int reward_item7;
	public float reward_item_rate7;
	public int reward_item_amount7;
	public int reward_item8;
	public float reward_item_rate8;
	public int reward_item_amount8;
	public string name;
	public string chara_res;
	public string chara_name;
	/// <summary>
	/// Each field with a _tw suffix is a separate string stored beside its base field.
	/// </summary>
	public string chara_name_tw;
	public int diff;
	public string comment1;
	public string comment1_tw;
	public string comment2;
	public string comment2_tw;
	public string comment3;
	public string comment3_tw;

	/// <summary>
	/// stage_id is the key, so stages in different areas still need distinct stage_id values,
	/// because GetParam returns only the first match.
	/// </summary>
	public override int ID { get { return stage_id; } }
}

/// <summary>
/// 生成されたデータクラスです。直接編集はしないでください
/// </summary>
public class Stages_Data : ObdenexData
{
	public List<Stages_Data_Sheet> sheets = new List<Stages_Data_Sheet>();
	
	public override SheetBase GetSheet(int idx)
	{
		return sheets[idx];
	}
	
	public override SheetBase GetSheet(string sheetName)
	{
		return sheets.Find((Stages_Data_Sheet rhs) => { return rhs.Name.Equals(sheetName); });
	}
}
