using UnityEngine;

/// <summary>
/// The lobby, the screen the game returns to (e.g. after the login bonus). Its buttons post their
/// own notifications; with m_historyClear set, the screen history is wiped when it first wakes.
/// </summary>
public class UILobby : UIScene
{
	public GameObject btnMission;
	public UILabel labelMailCount;

	/// <summary>
	/// Hidden by the mission popup once no mission is left.
	/// </summary>
	void _OnMissionBtnShow(bool show)
	{
		NGUITools.SetActive(btnMission, show);
	}

	void _OnUpdateMailCount()
	{
		labelMailCount.text = SelectorData.MyData.GetMessageList().Count.ToString();
	}
}
