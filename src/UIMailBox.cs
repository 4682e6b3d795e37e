/*
 * Lists up to 100 mail messages from the player's data as grid items, keyed by message index in
 * m_itemList and ordered in MailList. Taking one mail or all of them sends a MessageBox request;
 * on a zero result the local data is updated, the matching items are removed, and
 * UPDATE_MAIL_COUNT is posted. After a removal, ResetScroll waits a second and appends items for
 * messages past position num, refilling toward the 100 cap. count and num track how many items are
 * shown.
 */
using UnityEngine;
using System.Text;
using Repo;
using MessageBox_SC = Repo.MessageBox_SC;
using System.Collections;
using System.Collections.Generic;

public class UIMailBox : UIScene  {
	

	public GameObject prefabItemList;
	public UIGrid grid;
	public UIScrollView scrollView;

	Dictionary<long, UIItemMailBox> m_itemList = new System.Collections.Generic.Dictionary<long, UIItemMailBox>();

	public List<long> MailList = new List<long>();

	int num = 0;
	int count = 0;

	System.Text.StringBuilder m_msg = new System.Text.StringBuilder ();

	long m_idx = -1;
 
	public override void UpdateUI ()
	{

		UINotificationCenter.Instance.PostNotification(NOTIFICATION.CHANGE_BACKGROUND, 3);
		base.UpdateUI ();
		count = 0;
		num = 0;

		List<MessageBox_SC.Message_listData> messageList = SelectorData.MyData.GetMessageList();

		foreach (MessageBox_SC.Message_listData msg in messageList)
		{
			if (count < 100)
			{
				// The shared builder is emptied before each message so the formatted text holds
				// only this mail.
				m_msg.Remove(0, m_msg.Length);
				GameObject go = NGUITools.AddChild(grid.gameObject, prefabItemList);
				UIItemMailBox item = go.GetComponentInChildren<UIItemMailBox>();
				m_msg.AppendFormat(UIUtil.GetText(SYSTEM_STRING.MESSAGE_BASIC), msg.y_nick, UIUtil.GetItemName(msg.kind));
				item.SetInfo(msg.idx, msg.kind, m_msg.ToString());
				// Dictionary.Add throws on a repeated key, so the message list must not hold the
				// same idx twice before DisableUI clears the items.
				m_itemList.Add(msg.idx, item);
				MailList.Add(msg.idx);

				item.transform.localPosition = new Vector3(0,0,0);
				item.transform.localScale = new Vector3(1,1,1);

				count ++;
				num ++;

			} 
			
		}
		Debug.Log ("count : " + count);
		Debug.Log ("num : " + num);
		grid.Reposition ();
		scrollView.ResetPosition ();

	}


	public override void DisableUI ()
	{
		foreach(KeyValuePair<long, UIItemMailBox> item in m_itemList)
			Destroy(item.Value.gameObject);

		m_itemList.Clear();
		MailList.Clear();
	}

	/// <summary>
	/// 우편 이미지, top 버튼    클릭되었을때
	/// </summary>
	/// <param name="obj">Object.</param>
	void _OnMail(object obj)
	{


		long idx = long.Parse(obj.ToString());

		UIPopupAncDetail detail = UIManager.Instance.GetPopupUI<UIPopupAncDetail> ();
		detail.Set (idx);

	}
	
	void _OnTakeMail(object obj)
	{
		m_idx = long.Parse(obj.ToString());
		
		// m_idx is kept for _ResTakeMessage, which uses it when the reply arrives; a mail that
		// cannot be taken sends nothing.
		if(!SelectorData.MyData.IsTakeEnable(m_idx))
			return;
		
		NetManager.Instance.Send(eReq.MessageBox, _ResTakeMessage, m_idx);

	}

	void _OnTakeAllMail(object obj)
	{
		NetManager.Instance.Send(eReq.MessageBox, _ResTakeAllMessage, MailList);

	}
	
	void _OnShowMail(object obj)
	{
		long idx = long.Parse(obj.ToString());
		SelectorData.MyData.ShowMessage(idx);

	}

	void _ResTakeMessage(int result)
	{
		// Any nonzero result leaves the data and the list untouched.
		if(result != 0)
		{
			return;
		}
		
		SelectorData.MyData.TakeMessage(m_idx);
		_RemoveItem(m_idx);
		m_idx = -1;

		UINotificationCenter.Instance.PostNotification(NOTIFICATION.UPDATE_MAIL_COUNT);
	}
	
	void _ResTakeAllMessage(int result)
	{
		if(result != 0)
		{
			return;
		}
		
		SelectorData.MyData.TakeAllMessage();
		_RemoveAllItem(MailList);
		

		UINotificationCenter.Instance.PostNotification(NOTIFICATION.UPDATE_MAIL_COUNT);
	}


	void _RemoveItem(long idx)
	{
		UIItemMailBox item = null;
		if(!m_itemList.TryGetValue(idx, out item))
		{
			Debug.LogError(string.Format("Can't Found mailBox! ({0})", idx));
			return;
		}
		// Lowering num lets ResetScroll start appending one position earlier.
		count --;
		num --;

		grid.RemoveChild(item.transform);
		Destroy(item.gameObject);
		m_itemList.Remove(idx);
		MailList.Remove (idx);
		grid.Reposition ();
		scrollView.ResetPosition ();
		StartCoroutine (ResetScroll(item) );
	}

	void _RemoveAllItem(List<long> list)
	{
		UIItemMailBox item = null;

		count = 0;
		num = 0;
		List<Transform> chilList = new List<Transform>() ;
		// Every grid child is destroyed, not only the items named in list.
		chilList = grid.GetChildList ();
		foreach (Transform child in chilList ) 
		{
			grid.RemoveChild(child);
			Destroy(child.gameObject);
		}
		m_itemList.Clear();
		MailList.Clear();
		grid.Reposition ();
		scrollView.ResetPosition ();

		StartCoroutine (ResetScroll(item) );
	}

	IEnumerator ResetScroll(UIItemMailBox item)
	{
		yield return new WaitForSeconds(1);	
		List<MessageBox_SC.Message_listData> messageList = SelectorData.MyData.GetMessageList();
		foreach (MessageBox_SC.Message_listData msg in messageList)
		{
			// Only messages at position num or beyond are added: with 100 shown and one taken, num
			// is 99, so messages from position 99 onward are added until count reaches 100.
			if (count < 100 && messageList.IndexOf(msg) >= num)
			{
				m_msg.Remove(0, m_msg.Length);
				GameObject go = NGUITools.AddChild(grid.gameObject, prefabItemList);
				item = go.GetComponentInChildren<UIItemMailBox>();
				m_msg.AppendFormat(UIUtil.GetText(SYSTEM_STRING.MESSAGE_BASIC), msg.y_nick, UIUtil.GetItemName(msg.kind));
				item.SetInfo(msg.idx, msg.kind, m_msg.ToString());
				m_itemList.Add(msg.idx, item);
				MailList.Add(msg.idx);

				count ++;
				num ++;
			} 
			
		}
		Debug.Log ("count : " + count);
		Debug.Log ("num : " + num);
		grid.Reposition ();
		scrollView.ResetPosition ();
		
	}

}
