/*
 * Turns a held press into a notification. Pressing starts a half-second wait, and if neither a
 * release nor a drag stops it first, the event name is posted with its parameter, or alone when
 * the parameter is empty. A parameter of "0" is first replaced by the one on the linked button
 * component.
 */
using UnityEngine;
using System.Collections;

public class Test :	MonoBehaviour {

	float countTime;
	float pressTime;
	public bool IsPress= false;
	public bool m_bpress;
	public bool IsShowMsg;
	public bool IsOpen = false;
	public bool m_isPressed;

	// Use this for initialization
	void Start () {
		pressTime = 0.5f;
	
	}
	
	// Update is called once per frame
	void Update () 
	{

	}



	/// <summary>
	/// Dragging cancels a pending hold, so moving over the item never posts.
	/// </summary>
	void OnDrag(Vector2 delta)
	{
		StopAllCoroutines ();
		m_isPressed = false;
	}

	void OnPress(bool isPress)
	{
		if(m_EventParam == "0")m_EventParam =uiBtnClick.m_EventParam;
		StopAllCoroutines ();
		if (isPress)
		{
			StartCoroutine (CT_PressProcess());
		}
		m_isPressed = isPress;
	}

	IEnumerator CT_PressProcess()
	{
		yield return new WaitForSeconds(0.5f);
		Debug.Log ("Mail item type : " + uiMailBox._mailType);

		if (string.IsNullOrEmpty(m_EventParam))
		{
			UINotificationCenter.Instance.PostNotification (m_EventName);

		}
		else
		{
			
			UINotificationCenter.Instance.PostNotification (m_EventName, m_EventParam);
		}
		m_isPressed = false;
	}
	public NOTIFICATION m_EventName;
	public string m_EventParam;

	public UIButtonClick uiBtnClick ;

	public UIItemMailBox uiMailBox;

}
