using UnityEngine;

/// <summary>
/// The lobby, the screen the game returns to (e.g. after the login bonus). Its buttons post their
/// own notifications; with m_historyClear set, the screen history is wiped when it first wakes.
/// </summary>
public class UILobby : UIScene
{
}
