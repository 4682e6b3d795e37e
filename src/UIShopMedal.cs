using UnityEngine;

/// <summary>
/// Medal shop: one UIItemMedal per Medal table row. Its buttons post BUY_WM with the row id.
/// </summary>
public class UIShopMedal : UIBase
{
    public UIShopListCtrl scrollList;

    private bool m_inited;

    public override void UpdateUI()
    {
        UINotificationCenter.Instance.PostNotification(NOTIFICATION.SHOW_TITLE, true, SYSTEM_STRING.WIXROS_MEDAL_BUY, true);

        // The list is built only once.
        if (!m_inited)
        {
            Init();
        }
    }

    void Init()
    {
        Medal_Data_Sheet sheet = SelectorDB.Instance.GetSheet<Medal_Data_Sheet>();

        foreach (Medal_Data_Param param in sheet.list)
        {
            GameObject go = scrollList.AddChildGrid();
            UIItemMedal item = go.GetComponent<UIItemMedal>();

            item.SetItem(param.wm_amount, param.price, param.bonus, "" + param.ID);
            // The zero-padded ID makes names sort in ID order.
            item.name = string.Format("{0:D3}.Item", param.ID);
        }

        m_inited = true;
        scrollList.Reposition();
    }
}
