/*
 * Fills a reward popup with one UIItemMSReward per kind and opens it, then runs the stored
 * callback once when the popup is disabled; ClearCallBack drops it so closing runs nothing.
 */
using UnityEngine;

public class UIPopupMSReward : UIPopUp {

	public UILabel labelTitle;
	public UILabel labelDesc;

	public GameObject prefab;
	public UIGrid grid;

	System.Action m_action;

	public void SetItems(string title, string desc, int[] kinds, System.Action action)
	{
		labelTitle.text = title;
		labelDesc.text = desc;

		foreach(int kind in kinds)
		{
			GameObject go = NGUITools.AddChild(grid.gameObject, prefab);
			UIItemMSReward item = go.GetComponent<UIItemMSReward>();
			item.SetItem(kind);
		}

		m_action = action;
		grid.Reposition();

		OpenUI();
	}

	public void SetItem(string title, string desc, int kind, System.Action action)
	{
		labelTitle.text = title;
		labelDesc.text = desc;

		GameObject go = NGUITools.AddChild(grid.gameObject, prefab);
		UIItemMSReward item = go.GetComponent<UIItemMSReward>();
		item.SetItem(kind);

		// A later call replaces any callback not yet run.
		m_action = action;
		grid.Reposition();

		OpenUI();
	}
	
	public  void ClearCallBack()
	{
		m_action = null;
	}

	public override void DisableUI ()
	{
		// Entries are destroyed on each disable so the next SetItems starts from an empty grid.
		foreach(Transform child in grid.GetChildList())
			Destroy(child.gameObject);

		if(m_action != null)
		{
			// Cleared before the call so a later disable does not run it again, and a callback
			// that sets a new one keeps it.
			System.Action action = m_action;
			m_action = null;
			action();
		}
	}
}
