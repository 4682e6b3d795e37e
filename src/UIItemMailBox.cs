using UnityEngine;

/// <summary>
/// One mailbox row: the mail's text and the icon of what it carries. Every button of the row
/// (take, show, detail) posts the mail idx as its event parameter.
/// </summary>
public class UIItemMailBox : MonoBehaviour
{
	public UILabel labelMsg;
	public UIItemMSReward icon;

	/// <summary>
	/// What the mail carries: an Item table id or a card id.
	/// </summary>
	public int _mailType;

	public void SetInfo(long idx, int kind, string msg)
	{
		_mailType = kind;
		labelMsg.text = msg;

		// An item shows its Item table sprite, a card its thumbnail.
		icon.SetItem(kind);

		foreach (UIButtonClick btn in GetComponentsInChildren<UIButtonClick>(true))
		{
			btn.m_EventParam = idx.ToString();
		}
	}
}
