using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Slot-extension shop: one UIItemSlotExtend per Store row of store type 3, showing how many were
/// bought of the limit. Its buttons post BUY_ITEM with the store id.
/// </summary>
public class UIShopSlotExtend : UIBase
{
    public UIShopListCtrl scrollList;

    private Dictionary<Store_Data_Param, UIItemSlotExtend> m_items = new Dictionary<Store_Data_Param, UIItemSlotExtend>();
    private bool m_inited;

    public override void UpdateUI()
    {
        UINotificationCenter.Instance.PostNotification(NOTIFICATION.SHOW_TITLE, true, SYSTEM_STRING.CARD_BINDER_DECK_SLOT_BUY, true);

        if (!m_inited)
        {
            Init();
        }

        // The bought counts change with each purchase, so they are refreshed on every open.
        foreach (KeyValuePair<Store_Data_Param, UIItemSlotExtend> pair in m_items)
        {
            Store_Data_Param param = pair.Key;
            // goods_id 0 extends the card slots and 1 the deck slots, as UIShop checks them.
            int count = SelectorData.MyData.GetBuyCount((LIMIT_TYPE)param.goods_id);

            pair.Value.SetItem(param.name_tw, param.price, param.description_tw,
                string.Format("{0}/{1}", count, param.exchange_limit_num), count < param.exchange_limit_num);
        }
    }

    void Init()
    {
        Store_Data_Sheet sheet = SelectorDB.Instance.GetSheet<Store_Data_Sheet>();

        foreach (Store_Data_Param param in sheet.list)
        {
            if (param.store_type != (int)SHOP_TYPE.SLOT)
                continue;

            GameObject go = scrollList.AddChildGrid();
            UIItemSlotExtend item = go.GetComponent<UIItemSlotExtend>();

            // The item's buttons post its storeID.
            item.storeID = param.ID;
            item.name = string.Format("{0:D3}.Item", param.ID);
            m_items.Add(param, item);
        }

        m_inited = true;
        scrollList.Reposition();
    }
}
