/*
 * Holds skill rows with type strings, float timing, range, duration and parameter values, and text
 * with _jp and _tw variants, in named sheets inside Skill_Data. A caller selects a sheet by index
 * or name, then a row by skill_id.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// excelから指定した行のシートを生成します
/// </summary>

[Serializable]
public class Skill_Data_Sheet : SheetBase
{
	public string name = string.Empty;
	public List< Skill_Data_Param > list = new List<Skill_Data_Param>();

	public override string Name { get { return name; } }

	public override ParamBase GetParam(int idx)
	{
		return list.Find((Skill_Data_Param rhs) => { return rhs.ID == idx; });
	}
}

/// <summary>
/// excelから指定したシートの行を生成します
/// </summary>
[Serializable]
public class Skill_Data_Param : ParamBase
{
	public int skill_id;
	public int bufficon_id;
	public string job_type;
	public int rarity;
	public string action_type;
	public string target_type;
	public string ally_type;
	public string priority;
	public string ani_type;
	/// <summary>
	/// cast_fx and hit_fx are floats, unlike the int id fields above.
	/// </summary>
	public float cast_fx;
	public float hit_fx;
	public int charge;
	public float range;
	public float range_max;
	public float duration;
	public float duration_max;
	/// <summary>
	/// There are three parameter slots, each a _set value paired with a _max value.
	/// </summary>
	public float param_01_set;
	public float param_01_max;
	public float param_02_set;
	public float param_02_max;
	public float param_03_set;
	public float param_03_max;
	public int prelearn;
	public string name;
	public string name_tw;
	public string description;
	public string description_jp;
	public string description_tw;

	/// <summary>
	/// The key is skill_id, so if two rows share it the second cannot be reached through GetParam.
	/// </summary>
	public override int ID { get { return skill_id; } }
}

/// <summary>
/// 生成されたデータクラスです。直接編集はしないでください
/// </summary>
public class Skill_Data : ObdenexData
{
	public List<Skill_Data_Sheet> sheets = new List<Skill_Data_Sheet>();
	
	public override SheetBase GetSheet(int idx)
	{
		return sheets[idx];
	}
	
	public override SheetBase GetSheet(string sheetName)
	{
		return sheets.Find((Skill_Data_Sheet rhs) => { return rhs.Name.Equals(sheetName); });
	}
}
