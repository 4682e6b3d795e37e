/*
 * Builds the daily login bonus screen. UpdateUI creates one entry per row of the "Daily" reward
 * sheet, marking rows below the attendance count as taken and the matching row as today, then
 * pages them eight at a time by default and shows today's reward. Page buttons move m_currentPage
 * through _OnChangePage, and _OnGetDailyReward plays the take animation and effect once before
 * returning to the lobby. DisableUI destroys the entries so the next UpdateUI starts empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UILoginBonus : UIScene
{
	public int pagePerItemCount = 8;
	public GameObject prefabReward;
	public UIGrid grid;
	
	public GameObject[] pageBtns;
	public UIItemMSReward rewardIcon;

	public GameObject prefabEffect;

	List<UIItemLoginBonus> m_rewardList = new List<UIItemLoginBonus>();

	CommonEffect m_getEffect = null;

	int m_currentPage = 0;
	int m_maxPage = 0;
	bool m_isTaked = false;

	public override IEnumerator CR_LoadRes()
	{
		GameObject effect = Instantiate(prefabEffect) as GameObject;
		m_getEffect = effect.GetComponent<CommonEffect>();
		NGUITools.SetActive(effect, false);
		effect.transform.parent = transform;
		NGUITools.SetLayer(effect, LayerMask.NameToLayer("GUI"));
		m_getEffect.SetRenderQueue(3020);
		yield return null;
	}

	public override void UpdateUI ()
	{
		base.UpdateUI ();

		MissionManager.UpdateMission(MISSION_TYPE.GET_LOGIN_BONUS, 0, 1);


		UINotificationCenter.Instance.PostNotification(NOTIFICATION.CHANGE_BACKGROUND, 7);

		Reward_Data_Sheet data = SelectorDB.Instance.GetSheet<Reward_Data_Sheet> ("Daily");

		foreach(Reward_Data_Param param in data.list)
		{
			GameObject go = NGUITools.AddChild(grid.gameObject, prefabReward);
			UIItemLoginBonus item = go.GetComponent<UIItemLoginBonus>();
			UIItemLoginBonus.DAILY_REWARD_STATE state = UIItemLoginBonus.DAILY_REWARD_STATE.NONE;

			if(param.ID == SelectorData.MyData.AccAttendance)
				state = UIItemLoginBonus.DAILY_REWARD_STATE.TODAY;
			else if(param.ID < SelectorData.MyData.AccAttendance)
				state = UIItemLoginBonus.DAILY_REWARD_STATE.TAKED;

			go.name = string.Format("Item_{0:D3}",  param.ID);
			item.SetItem(param, state);

			m_rewardList.Add(item);
		}

		// Zero-based last page: 17 rows at 8 per page gives (17-1)/8 = 2, and AccAttendance 9
		// opens page (9-1)/8 = 1.
		m_maxPage = (data.list.Count - 1) / pagePerItemCount;

		m_currentPage = (SelectorData.MyData.AccAttendance -1) / pagePerItemCount;


		Reward_Data_Param todayReward = data.list.Find(rhs => rhs.ID == SelectorData.MyData.AccAttendance);


		// A card reward shows the card named by its main parameter instead of the generic card
		// item ID.
		if(todayReward.item_0_id == (int)SPC_ITEM_ID.CARD)
			rewardIcon.SetItem(todayReward.item_0_main_param);
		else 
			rewardIcon.SetItem(todayReward.item_0_id);

		_ChangePageInfo();
	}

	void _ChangePageInfo()
	{
		NGUITools.SetActive(pageBtns[0], m_currentPage != 0 );
		NGUITools.SetActive(pageBtns[1], m_currentPage != m_maxPage );

		for(int i = 0; i < m_rewardList.Count; i++)
		{
			// With the default size, page p shows indices p*8 through p*8+7; the rest are hidden
			// before the grid repositions.
			if(i < (m_currentPage + 1) * pagePerItemCount && i >= m_currentPage * pagePerItemCount)
			{
				NGUITools.SetActive(m_rewardList[i].gameObject, true);
			}
			else
			{
				NGUITools.SetActive(m_rewardList[i].gameObject, false);
			}
		}

		grid.Reposition();
	}

	public override void DisableUI ()
	{
		foreach(UIItemLoginBonus item in m_rewardList)
			Destroy(item.gameObject);
		m_rewardList.Clear();
		m_isTaked = false;
	}

	void _OnGetDailyReward()
	{
		// Blocks a second take while the coroutine runs; DisableUI resets the flag.
		if(m_isTaked)
			return;

		m_isTaked = true;
		StartCoroutine(CT_GetReward());
	}

	IEnumerator CT_GetReward()
	{
		// Entries are indexed by attendance minus one, which needs row IDs to start at 1 and
		// follow list order.
		UIItemLoginBonus item = m_rewardList[SelectorData.MyData.AccAttendance - 1];
		item.GetRewarPlayTween();

		yield return new WaitForSeconds(item.GetAniDuration);
		
		m_getEffect.transform.position = item.GetIconPos;
		NGUITools.SetActive(m_getEffect.gameObject, true);
		

		yield return new WaitForSeconds(m_getEffect.Duration + 0.2f);

		UIManager.Instance.ChangeScene(SCENE_TYPE.UILobby, 0, false);
	}

	void _OnChangePage(object obj)
	{
		int val = int.Parse(obj.ToString());

		m_currentPage = Mathf.Clamp(m_currentPage + val, 0, m_maxPage);
		_ChangePageInfo();
	}
}
