using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The tweet popup TWManager opens when logged in. Its send button posts the text as a status
/// update; the reply comes back through TwitterManager's request events to TWManager's callback.
/// </summary>
public class UIPopUpTwitter : UIPopUp
{
	public UILabel labelMessage;
	public UIButton btnSend;

	string m_message = string.Empty;

	protected override void Awake()
	{
		base.Awake();

		if (btnSend != null)
			EventDelegate.Add(btnSend.onClick, _OnSend);
	}

	public void Open(string message)
	{
		m_message = message;
		labelMessage.text = message;

		OpenUI();
	}

	void _OnSend()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("status", m_message);

		TwitterCombo.performRequest("POST", "1.1/statuses/update.json", parameters);

		CloseUI();
	}
}
