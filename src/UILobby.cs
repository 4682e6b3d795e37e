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
	/// Whenever the lobby shows: no background, the mission button while a mission is left, and the
	/// mail count (a take made on the hidden lobby's behalf, on the mailbox screen, posts while its
	/// observers are off). An account not yet created starts the new-player tutorial.
	/// </summary>
	public override void UpdateUI()
	{
		base.UpdateUI();
		UINotificationCenter.Instance.PostNotification(NOTIFICATION.CHANGE_BACKGROUND, -1);
		_OnMissionBtnShow(MissionManager.CurMission() != null);
		_OnUpdateMailCount();

		if (!SelectorData.MyData.IsCreated && !TutorialMng.IsProgressing)
			TutorialMng.StartTutorial(TUTORIAL_TYPE.CONVERSATION_SCENE, "Tutorial_S");
	}

	void _OnUpdateMailCount()
	{
		labelMailCount.text = SelectorData.MyData.GetMessageList().Count.ToString();
	}
}
