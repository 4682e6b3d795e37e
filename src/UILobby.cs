using UnityEngine;

/// <summary>
/// The lobby, the screen the game returns to (e.g. after the login bonus). Its buttons post their
/// own notifications; flag m_historyClear so that reaching it wipes the screen history.
/// </summary>
public class UILobby : UIScene
{
}
