using UnityEngine;

/// <summary>
/// Runs the tutorials: first-in scripts (a feature's first use) and the conversation scenes of the
/// new-player tutorial, both played by UIPopUpFirstInScript from a FirstInDialogue sheet.
/// </summary>
public static class TutorialMng
{
	static bool s_isProgressing = false;

	/// <summary>
	/// The new-player tutorial is running (the shop's draw is then the tutorial draw, and so on).
	/// </summary>
	public static bool IsProgressing
	{
		get { return s_isProgressing; }
	}

	/// <summary>
	/// A conversation scene belongs to the new-player tutorial, which runs on until a sheet's END
	/// (sheets in between finish with CLOSE) or the game start.
	/// </summary>
	public static void StartTutorial(TUTORIAL_TYPE type, string sheetName)
	{
		switch (type)
		{
			case TUTORIAL_TYPE.CONVERSATION_SCENE:
				s_isProgressing = true;
				break;
			case TUTORIAL_TYPE.FIRST_IN:
				break;
			default:
				Debug.LogError("TutorialMng: " + type + " is not started from a sheet");
				return;
		}

		UIPopUpFirstInScript popup = UIManager.Instance.GetPopupUI<UIPopUpFirstInScript>();
		popup.StartFirstIn(sheetName);
	}

	/// <summary>
	/// A sheet's END step: the tutorial is finished.
	/// </summary>
	public static void End()
	{
		s_isProgressing = false;
	}

	/// <summary>
	/// The tutorial end screen's start button: the account is created (Join), then the tutorial is
	/// over and the game starts on a fresh lobby.
	/// </summary>
	public static void CreateAccountNGameStart()
	{
		NetManager.Instance.Send(eReq.Join, _OnJoin);
	}

	static void _OnJoin(int result)
	{
		if (result != 0)
			return;

		End();

		UIManager.Instance.ClearHistory();
		UIManager.Instance.ChangeScene(SCENE_TYPE.UILobby, 0, false);
	}
}
