/*
 * Serializable script text row with a _tw variant; ID returns id, not lrig_id.
 */
using UnityEngine;

[System.Serializable]
public class LrigScript_Data_Param : ParamBase {

	public int id;

	public int lrig_id;

	public int comment_no;

	public string script;
	public string script_tw;

	public override int ID {
		get {
			return id;
		}
	}
}
