using UnityEngine;

/// <summary>
/// Base of the lobby popups. They are reached through UIManager.GetPopupUI, opened with OpenUI()
/// after their setup and closed with CloseUI().
/// </summary>
public abstract class UIPopUp : UIBase
{
	/// <summary>
	/// A popup lies over the screen below it, so unlike UIScene it leaves that screen's title and
	/// property bar as they are; subclasses refresh their own content and call this first.
	/// </summary>
	public override void UpdateUI()
	{
	}
}
