/*
 * Serializable item data row with image, amount and localized text; ID returns item_id.
 */
using UnityEngine;

[System.Serializable]
public class Item_Data_Param  : ParamBase {

	public int item_id;
	public string item_img;
	public int amount;

	public string name;
	public string name_tw;
	public string description;
	public string description_jp;
	public string description_tw;

	public override int ID {
		get {
			return item_id;
		}
	}
}
