using UnityEngine;

/// <summary>
/// Starter-pack shop: one UIItemStarter per Store row of store type 2. Its buttons post BUY_ITEM
/// and SHOW_LINEUP_STARTER with the store id.
/// </summary>
public class UIShopStarterPack : UIBase
{
    public UIShopListCtrl scrollList;

    private bool m_inited;

    public override void UpdateUI()
    {
        UINotificationCenter.Instance.PostNotification(NOTIFICATION.SHOW_TITLE, true, SYSTEM_STRING.STARTER_PACK_SHOP, true);

        if (!m_inited)
        {
            Init();
        }
    }

    void Init()
    {
        Store_Data_Sheet sheet = SelectorDB.Instance.GetSheet<Store_Data_Sheet>();

        foreach (Store_Data_Param param in sheet.list)
        {
            if (param.store_type != (int)SHOP_TYPE.STARTER_PACK)
                continue;

            GameObject go = scrollList.AddChildGrid();
            UIItemStarter item = go.GetComponent<UIItemStarter>();

            // bill_type must name a CURRENCY, or Enum.Parse throws.
            CURRENCY currency = (CURRENCY)System.Enum.Parse(typeof(CURRENCY), param.bill_type);
            item.SetItem(currency, param.price, param.image_id, "" + param.ID);
            item.name = string.Format("{0:D3}.Item", param.ID);
        }

        m_inited = true;
        scrollList.Reposition();
    }
}
