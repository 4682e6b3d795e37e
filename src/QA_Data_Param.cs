/*
 * Serializable question-and-answer row with _tw text variants; ID returns id.
 */
using UnityEngine;

[System.Serializable]
public class QA_Data_Param : ParamBase {

	public int id;

	public string question;
	public string question_tw;

	public string answer;
	public string answer_tw;

	public override int ID {
		get {
			return id;
		}
	}
}
