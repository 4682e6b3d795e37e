using UnityEngine;

public class UITakeAllMailBox : MonoBehaviour {

	public UIPopupMailBox mailBox;

	public NOTIFICATION m_EventName;

	public string m_EventParam;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick()
	{	
		// Only the first click posts until the popup has the answer. The flag is set right after,
		// and the popup clears it.
		if(mailBox.isTakeAll)
			return;

		if (string.IsNullOrEmpty(m_EventParam))
		{
			UINotificationCenter.Instance.PostNotification (m_EventName);
			
		}
		else
		{
			UINotificationCenter.Instance.PostNotification (m_EventName, m_EventParam);
		}

		mailBox.isTakeAll = true;
	}
}
