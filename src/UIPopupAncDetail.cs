using UnityEngine;
using Repo.MessageBox_SC;

/// <summary>
/// The detail of one mail: who sent it, what it carries and how many.
/// </summary>
public class UIPopupAncDetail : UIPopUp
{
	public UILabel labelTitle;
	public UILabel labelDesc;
	public UILabel labelAmount;
	public UIItemMSReward icon;

	public void Set(long idx)
	{
		Message_listData msg = SelectorData.MyData.GetMessageList().Find(rhs => rhs.idx == idx);

		if (msg == null)
		{
			Debug.LogError(string.Format("Can't Found mail! ({0})", idx));
			return;
		}

		string itemName = UIUtil.GetItemName(msg.kind);

		labelTitle.text = itemName;
		labelDesc.text = UIUtil.GetText(SYSTEM_STRING.MESSAGE_BASIC, msg.y_nick, itemName);
		labelAmount.text = msg.amount.ToString();
		icon.SetItem(msg.kind);

		OpenUI();
	}
}
