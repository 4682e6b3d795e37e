/*
 * Serializable quest row with string fields for type, char, back and face, plus title and text
 * with _tw variants; ID returns index.
 */
using UnityEngine;

[System.Serializable]
public class Quest_Data_Param : ParamBase {

	public int index;

	public string quest_type;
	public string quest_char;
	public string quest_back;
	public string quest_face;

	public string quest_title;
	public string quest_title_tw;

	public string quest_text;
	public string quest_text_tw;

	public string comment;

	public override int ID {
		get {
			return index;
		}
	}
}
