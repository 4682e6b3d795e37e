/*
 * Opens a gacha card on its own after a delay: each unpaused frame counts time until waitTime,
 * then posts the SELECT_CARD notification carrying the card's button parameter, first asking about
 * the first-in tutorial when one is set and not yet cleared. GatChaCard resets isPlay, countTime
 * and m_EventParam for each new pack, which arms it again.
 */
using UnityEngine;

public class GaChaAutoPlay : MonoBehaviour {
	
	public UIGatCha uiGetCha;
	public UIButtonClick uiBtnClick;
	public NOTIFICATION m_EventName;
	public string m_EventParam;
	public float countTime = 0f;
	public float waitTime;
	public bool m_hasFirstIn = false;
	public int m_firstInID = -1;
	public bool m_sendPressEvent = false;
	[HideInInspector]public bool isPlay = false;
	
	void Start()
	{
		m_EventName = NOTIFICATION.SELECT_CARD;
	}
	
	void Update()
	{
		if(!uiGetCha.isPause && !isPlay)
		{
			GetEventParam();
			if(countTime <waitTime)
			{
				countTime+= Time.deltaTime;
			}
			else
			{
				OpenCard();
			}
		}
	}
	
	
	void GetEventParam()
	{
		// Only an empty string is refilled, so the parameter held by the card's button is copied
		// once per pack, after GatChaCard clears it.
		if(m_EventParam == string.Empty)
		{
			m_EventParam = uiBtnClick.m_EventParam;	
		}
	}
	
	void OpenCard()
	{
		if (UIButtonClick.s_locked)
		{
			return;
		}
		
		if (m_sendPressEvent)
		{
			return;
		}
		
		// Set only past the locks, so a card the locks held back opens on a later frame.
		isPlay = true;
		
		if (m_hasFirstIn && !SelectorData.MyData.IsClearFirstIn(m_firstInID))
		{
			TutorialFirstIn_Data_Param param = SelectorDB.Instance.GetParam<TutorialFirstIn_Data_Param>(m_firstInID, 0);
			UIManager.Instance.Message(UIUtil.GetText(SYSTEM_STRING.TUTORIAL), param.startquestion_tw, MSG_BOX_TYPE.OKCANCEL, FnFirstIn);
		}
		else
		{
			SendNotice();
		}
	}
	
	private void FnFirstIn(MSG_BOX_RETURN ret)
	{
		if (ret == MSG_BOX_RETURN.OK)
		{
			TutorialFirstIn_Data_Param param = SelectorDB.Instance.GetParam<TutorialFirstIn_Data_Param>(m_firstInID, 0);
			TutorialMng.StartTutorial(TUTORIAL_TYPE.FIRST_IN, param.dialog_sheet);
		}
		
		// Cleared whether the player picks OK or cancel, so the prompt shows once and the card
		// still opens.
		SelectorData.MyData.ClearFirstIn(m_firstInID);
		SendNotice();
	}
	
	void SendNotice()
	{
		if (m_EventName != NOTIFICATION.UNKNOWN)
		{
			if (string.IsNullOrEmpty(m_EventParam))
			{
				UINotificationCenter.Instance.PostNotification(m_EventName);
			}
			else
			{
				UINotificationCenter.Instance.PostNotification(m_EventName, m_EventParam);
			}
		}
	}
	
}
