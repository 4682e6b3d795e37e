/*
 * Serializable reward row whose ID override returns PT. It holds five item slots numbered 0 to 4,
 * each with an id, main and sub parameters, amount and max, plus description strings in several
 * variants.
 */
using UnityEngine;

[System.Serializable]
public class Reward_Data_Param : ParamBase {

	public int PT;

	/// <summary>
	/// Fields sharing the same item_N_ prefix describe one slot.
	/// </summary>
	public int item_0_id;
	public int item_0_main_param;
	public int item_0_sub_param;
	public int item_0_amount;
	public int item_0_max;

	public int item_1_id;
	public int item_1_main_param;
	public int item_1_sub_param;
	public int item_1_amount;
	public int item_1_max;

	public int item_2_id;
	public int item_2_main_param;
	public int item_2_sub_param;
	public int item_2_amount;
	public int item_2_max;

	public int item_3_id;
	public int item_3_main_param;
	public int item_3_sub_param;
	public int item_3_amount;
	public int item_3_max;

	public int item_4_id;
	public int item_4_main_param;
	public int item_4_sub_param;
	public int item_4_amount;
	public int item_4_max;

	public string desc;
	public string desc_jp;
	public string desc_tw;

	public string desc_ready_jp;
	public string desc_ready_tw;

	public override int ID {
		get {
			return PT;
		}
	}
}
