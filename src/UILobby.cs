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

	/// <summary>
	/// The mail count is shown again whenever the lobby shows: a take made on the hidden lobby's
	/// behalf (the mailbox screen) posts while its observers are off.
	/// </summary>
	public override void UpdateUI()
	{
		base.UpdateUI();
		_OnUpdateMailCount();
	}

	void _OnUpdateMailCount()
	{
		labelMailCount.text = SelectorData.MyData.GetMessageList().Count.ToString();
	}
}
