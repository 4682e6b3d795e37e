/*
 * Serializable mission data row holding a title, a type with two integer parameters, three reward
 * slots and clear texts in _jp and _tw variants; ID returns mission_idx.
 */
using UnityEngine;

[System.Serializable]
public class Mission_Data_Param : ParamBase {

	public int mission_idx;

	public string mission_title;
	public string mission_title_tw;

	public int mission_type;

	public int mission_param0;
	public int mission_param1;

	/// <summary>
	/// Each reward_N pairs with count_N of the same number.
	/// </summary>
	public int reward_1;
	public int count_1;
	public int reward_2;
	public int count_2;
	public int reward_3;
	public int count_3;

	public string clear_condition_jp;
	public string clear_condition_tw;

	public string clear_refer_jp;
	public string clear_refer_tw;

	public override int ID {
		get {
			return mission_idx;
		}
	}
}
