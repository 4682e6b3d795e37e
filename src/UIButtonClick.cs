/*
 * Posts a configured notification when an NGUI widget is clicked, or posts its press state instead
 * when m_sendPressEvent is set. The static s_locked blocks both for every button. A click with a
 * first-in tutorial ID not yet cleared asks first through an OK/Cancel box; FnFirstIn then marks
 * it cleared and posts on either answer, starting the tutorial only on OK.
 */
using UnityEngine;

[AddComponentMenu("NGUI Support/UI Button Click")]
public class UIButtonClick : MonoBehaviour 
{
	public NOTIFICATION m_EventName;
	public string m_EventParam;

	public bool m_hasFirstIn = false;
	public int m_firstInID = -1;
	public bool m_sendPressEvent = false;

	public static bool s_locked = false;
	
	void OnClick()
	{
		if(s_locked) return;
		if(m_sendPressEvent) return;

		if(m_hasFirstIn && !SelectorData.MyData.IsClearFirstIn(m_firstInID))
		{
			TutorialFirstIn_Data_Param param = SelectorDB.Instance.GetParam<TutorialFirstIn_Data_Param>(m_firstInID);
			
			UIManager.Instance.Message(UIUtil.GetText(SYSTEM_STRING.TUTORIAL), 
			                           param.startquestion_tw,
			                           MSG_BOX_TYPE.OKCANCEL, 
			                           FnFirstIn);
		}
		else
		{
			SendNotice();
		}
	}

	void FnFirstIn(MSG_BOX_RETURN ret)
	{
		if(ret == MSG_BOX_RETURN.OK)
		{
			TutorialFirstIn_Data_Param param = SelectorDB.Instance.GetParam<TutorialFirstIn_Data_Param>(m_firstInID);
			
			TutorialMng.StartTutorial(TUTORIAL_TYPE.FIRST_IN, param.dialog_sheet);
		}

		SelectorData.MyData.ClearFirstIn(m_firstInID);
		SendNotice();
	}

	void SendNotice()
	{
		// UNKNOWN means no event, so nothing is posted; an empty parameter posts with no
		// arguments.
		if(m_EventName != NOTIFICATION.UNKNOWN)
		{
			if(string.IsNullOrEmpty(m_EventParam))
			{
				UINotificationCenter.Instance.PostNotification(m_EventName);
			} else {
				UINotificationCenter.Instance.PostNotification(m_EventName, m_EventParam);
			}
		}
	}

	void OnPress(bool isPress)
	{
		if(s_locked) return;
		if(!m_sendPressEvent) return;

		if(m_EventName != NOTIFICATION.UNKNOWN)
		{
			UINotificationCenter.Instance.PostNotification(m_EventName, isPress);
		}
	}
}
