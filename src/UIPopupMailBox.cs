/*
 * Lists the player's mail messages as grid items keyed by message idx, showing at most 100. Taking
 * one mail first checks locally whether it can be taken, then sends a request. A zero result
 * updates the data, removes the item and, one second later, appends any messages not yet shown.
 * Taking all sends the first 100 indices and, on success, clears every item before the same
 * refill. Both paths post UPDATE_MAIL_COUNT.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using Repo.MessageBox_CS;
using Repo.MessageBox_SC;

public class UIPopupMailBox : UIPopUp
{
    public GameObject prefabItemList;
    public UIGrid grid;
    public UIScrollView scrollView;

    /// <summary>
    /// num and count always move together in the shown code. num is the message-list position from
    /// which ResetScroll starts adding items.
    /// </summary>
    int num;
    int count;
    public bool isTakeAll = false;

    /// <summary>
    /// Holds the message being taken between the request and its response; -1 when none is pending.
    /// </summary>
    long m_idx = -1;

    /// <summary>
    /// Reused for every message text and emptied before each one.
    /// </summary>
    StringBuilder m_msg = new StringBuilder();

    Dictionary<long, UIItemMailBox> m_itemList = new Dictionary<long, UIItemMailBox>();

    public override void UpdateUI()
    {
        base.UpdateUI();

        List<Repo.MessageBox_SC.Message_listData> messageList = SelectorData.MyData.GetMessageList();

        foreach (var msg in messageList)
        {
			//max는 100 원격 리스트고
            if (count < 100)
            {
                m_msg.Remove(0, m_msg.Length);

                GameObject go = NGUITools.AddChild(grid.gameObject, prefabItemList);
                UIItemMailBox item = go.GetComponentInChildren<UIItemMailBox>();

                m_msg.AppendFormat(UIUtil.GetText(SYSTEM_STRING.MESSAGE_BASIC), msg.y_nick, UIUtil.GetItemName(msg.kind));

                item.SetInfo(msg.idx, msg.kind, m_msg.ToString());
                // Dictionary.Add throws if this idx is already shown, so message indices must be
                // unique among the items.
                m_itemList.Add(msg.idx, item);

				item.transform.localPosition = new Vector3 (0, 0, 0);
				item.transform.localScale = new Vector3 (1, 1, 1);
				
                count++; //현재갯수 
                num++;   // 인덱스
            }
        }

        Debug.Log("count : " + count);
        Debug.Log("num : " + num);

        grid.Reposition();
        scrollView.ResetPosition();
    }

    /// <summary>
    /// Destroys all items and zeroes both counters, so the next UpdateUI rebuilds from the first
    /// message.
    /// </summary>
    public override void DisableUI()
    {
        foreach (var item in m_itemList)
        {
            Destroy(item.Value.gameObject);
        }

        m_itemList.Clear();
        count = 0;
        num = 0;
    }

    void _OnMail(object obj)
    {
        //같은 커버화면의 팝업을 띄운다.
        long idx = long.Parse(obj.ToString());
        // Opens the detail popup for the clicked message's idx.
        UIPopupAncDetail detail = UIManager.Instance.GetPopupUI<UIPopupAncDetail>();
        detail.Set(idx);
    }

    void _OnTakeMail(object obj)
    {
        m_idx = long.Parse(obj.ToString());

        // Stops before any request when the data layer reports that the message can't be taken.
        if (!SelectorData.MyData.IsTakeEnable(m_idx, true))
            return;

        // _ResTakeMessage acts on m_idx, so m_idx names the requested message until the response
        // arrives.
        NetManager.Instance.Send(eReq.MessageBox, _ResTakeMessage, m_idx);
    }

    void _OnTakeAllMail(object obj)
    {
        // This local hides the field and only caps the request at 100 indices.
        int count = 0;

		Debug.Log ("m_idx : " + m_idx);

        List<Repo.MessageBox_CS.Allmail_idxData> allmailList = new List<Repo.MessageBox_CS.Allmail_idxData>();
        List<Repo.MessageBox_SC.Message_listData> messageList = SelectorData.MyData.GetMessageList();
        
        foreach (var msg in messageList)
        {

            if (count < 100)
            {
                Repo.MessageBox_CS.Allmail_idxData allmail_idx = new Repo.MessageBox_CS.Allmail_idxData();
                allmail_idx.idx = msg.idx;

                allmailList.Add(allmail_idx);

                count++;
            }
        }

        NetManager.Instance.Send(eReq.MessageBox, _ResTakeAllMessage, NetManager.MAIL_TAKE_ALL, allmailList.ToArray());
    }

    void _OnShowMail(object obj)
    {

        long idx = long.Parse(obj.ToString());
        SelectorData.MyData.ShowMessage(idx, true);

    }

    void _ResTakeMessage(int result)
    {
        // A nonzero result leaves the data, the list and m_idx unchanged.
        if (result != 0)
            return;

        SelectorData.MyData.TakeMessage(m_idx, true);
        _RemoveItem(m_idx);
        m_idx = -1;

        UINotificationCenter.Instance.PostNotification(NOTIFICATION.UPDATE_MAIL_COUNT);
    }
    void _ResTakeAllMessage(int result)
    {
        Debug.Log("result : " + result);
        if (result != 0)
        {
            // isTakeAll is cleared on failure here; on success ResetScroll clears it.
            isTakeAll = false;
            return;
        }

        SelectorData.MyData.TakeAllMessage();
        _RemoveAllItem();

        UINotificationCenter.Instance.PostNotification(NOTIFICATION.UPDATE_MAIL_COUNT);
    }

    void _RemoveItem(long idx)
    {
        UIItemMailBox item;
        if (!m_itemList.TryGetValue(idx, out item))
        {
            Debug.LogError(string.Format("Can't Found mailBox! ({0})", idx));
            return;
        }

        // If the taken message has left the message list, the positions from num onward are the
        // ones not yet shown. E.g. 105 messages with 100 shown, take one: num becomes 99, and the
        // message now at position 99 is added, which brings the list back to 100.
        count--;
        num--;

        grid.RemoveChild(item.transform);
        Destroy(item.gameObject);
        m_itemList.Remove(idx);

        grid.Reposition();
        scrollView.ResetPosition();

        // The passed item only sets the coroutine's local variable, which is reassigned before any
        // use.
        StartCoroutine(ResetScroll(item));
    }

    void _RemoveAllItem()
    {
        UIItemMailBox item = null;
        count = 0;
        num = 0;

        List<Transform> new_itemList = new List<Transform>();

        // Removes every grid child, including any that are not in m_itemList.
        new_itemList = grid.GetChildList();

        foreach (var mailItem in new_itemList)
        {
            grid.RemoveChild(mailItem);
            Destroy(mailItem.gameObject);
        }

        m_itemList.Clear();

        grid.Reposition();
        scrollView.ResetPosition();

        StartCoroutine(ResetScroll(item));
    }

    IEnumerator ResetScroll(UIItemMailBox item)
    {
        // By then the earlier Destroy calls have taken effect, since Unity destroys objects at the
        // end of the frame.
        yield return new WaitForSeconds(1.0f);

        List<Repo.MessageBox_SC.Message_listData> messageList = SelectorData.MyData.GetMessageList();

        isTakeAll = false;

        foreach (var msg in messageList)
        {
            if (count < 100)
            {
                // Skips messages before num, which are already shown.
                if (messageList.IndexOf(msg) >= num)
                {
                    m_msg.Remove(0, m_msg.Length);

                    GameObject go = NGUITools.AddChild(grid.gameObject, prefabItemList);
                    item = go.GetComponentInChildren<UIItemMailBox>();

                    m_msg.AppendFormat(UIUtil.GetText(SYSTEM_STRING.MESSAGE_BASIC), msg.y_nick, UIUtil.GetItemName(msg.kind));

                    item.SetInfo(msg.idx, msg.kind, m_msg.ToString());
                    m_itemList.Add(msg.idx, item);
                    
                    count++; //현재갯수 
                    num++;   // 인덱스
                }
            }
        }

        Debug.Log("count : " + count);
        Debug.Log("num : " + num);

        // Sets the grid's flag and also repositions at once, so the new items are laid out in this
        // frame.
        grid.repositionNow = true;
        grid.Reposition();
        scrollView.ResetPosition();
    }
}
