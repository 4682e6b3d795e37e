/*
 * Handles the shop scene's purchase buttons. _OnBuyItem looks up the store entry, checks currency,
 * card slots and extension limits, then asks for confirmation. _FnBuyCard sends the request that
 * matches the entry's store type, with a second confirmation for starter packs. storeItem and
 * m_currency persist between the button and the confirm callbacks, so the callbacks act on the
 * entry checked most recently. Medal purchases and starter-pack line-ups go through _OnBuyWM and
 * _OnShowDetail.
 */
using UnityEngine;

public class UIShop : UIScene
{
    public enum SUB_SCENE
    {
        UNKNOWN = -1,
        SHOP_MENU,
        SHOP_MEDAL,
        SHOP_BOOSTERPACK,
        SHOP_STARTERPACK,
        SHOP_SLOT_EXTEND
    }

    private UIPopUpFirstInScript m_popup;

    private CURRENCY m_currency;
    /// <summary>
    /// Set by _OnBuyItem and read by _FnBuyCard and _FnBuyCardCheckLrig.
    /// </summary>
    private Store_Data_Param storeItem;

    public override void UpdateUI()
    {
        base.UpdateUI();

        UINotificationCenter.Instance.PostNotification(NOTIFICATION.CHANGE_BACKGROUND, 2);

        UINotificationCenter.Instance.PostNotification(NOTIFICATION.MISSON_CHECK);

        // During the tutorial the shop opens its scripted first-visit popup.
        if (TutorialMng.IsProgressing)
        {
            m_popup = UIManager.Instance.GetPopupUI<UIPopUpFirstInScript>();
            m_popup.StartFirstIn("Gacha", 0);
        }
    }

    public override void DisableUI() {}

    void _OnBuyItem(object obj)
    {
        // In the tutorial the button's parameter is not read; the request is always StartGacha.
        if (TutorialMng.IsProgressing)
        {
            NetManager.Instance.Send(eReq.StartGacha);
        }
        else
        {
            int idx = int.Parse(obj.ToString());
            storeItem = SelectorDB.Instance.GetParam<Store_Data_Param>(idx);

            if (storeItem == null)
            {
                Debug.LogError(string.Format("Invalid Goods IDX({0})!!", idx));
                return;
            }

            // bill_type must be a CURRENCY name; Enum.Parse throws otherwise.
            m_currency = (CURRENCY)System.Enum.Parse(typeof(CURRENCY), storeItem.bill_type);
            if (!SelectorData.MyData.IsEnoughCurrency(m_currency, storeItem.price, true))
            {
                return;
            }

            // Card packs must fit the free slots: for example 95 cards plus a pack of 7 is 102,
            // above 100 slots, so an error is shown.
            if (storeItem.store_type == 1 || storeItem.store_type == 2)
            {
                if ((SelectorData.MyData.CardCount + storeItem.count) > SelectorData.MyData.CardSlotCount)
                {
                    UIManager.Instance.Message(SYSTEM_STRING.ERROR, SYSTEM_STRING.NOT_ENOUGH_CARD_SLOT, MSG_BOX_TYPE.OK);
                    return;
                }
            }
            else if (storeItem.store_type == 3)
            {
                // goods_id 0 is counted against LIMIT_TYPE.SLOT and 1 against LIMIT_TYPE.DECK; any
                // other goods_id skips the limit check.
                if (storeItem.goods_id == 0)
                {
                    if (SelectorData.MyData.GetBuyCount(LIMIT_TYPE.SLOT) >= storeItem.exchange_limit_num)
                    {
                        UIManager.Instance.Message(SYSTEM_STRING.ERROR, SYSTEM_STRING.MAX_EXTENDED, MSG_BOX_TYPE.OK);
                        return;
                    }
                }
                else if (storeItem.goods_id == 1)
                {
                    if (SelectorData.MyData.GetBuyCount(LIMIT_TYPE.DECK) >= storeItem.exchange_limit_num)
                    {
                        UIManager.Instance.Message(SYSTEM_STRING.ERROR, SYSTEM_STRING.MAX_EXTENDED, MSG_BOX_TYPE.OK);
                        return;
                    }
                }
            }

            // Currencies other than WM and SP leave the currency name empty in the message.
            string _currency = string.Empty;

            switch (m_currency)
            {
                case CURRENCY.WM:
                    _currency = UIUtil.GetText(SYSTEM_STRING.CURRENCY_WIXOSS_MEDAL);
                    break;
                case CURRENCY.SP:
                    _currency = UIUtil.GetText(SYSTEM_STRING.CURRENCY_SELECTOR_POINT);
                    break;
            }

            // Format arguments: {0} item name, {1} currency name, {2} price.
            string msg = string.Format(UIUtil.GetText(SYSTEM_STRING.BUY_ITEM_CONFIRM), storeItem.name_tw, _currency, storeItem.price);

            UIManager.Instance.Message(UIUtil.GetText(SYSTEM_STRING.CONFIRM), msg, MSG_BOX_TYPE.OKCANCEL, _FnBuyCard);
        }
    }

    void _OnShowDetail(object obj)
    {
        int idx = int.Parse(obj.ToString());
        Store_Data_Param param = SelectorDB.Instance.GetParam<Store_Data_Param>(idx);

        UIPopupLineUpStarter popupUI = UIManager.Instance.GetPopupUI<UIPopupLineUpStarter>();
        popupUI.Set(param.itemID);
    }

    void _OnBuyWM(object obj)
    {
        int idx = int.Parse(obj.ToString());
        Medal_Data_Param param = SelectorDB.Instance.GetParam<Medal_Data_Param>(idx);

        // Medal purchases go straight to StoreChk with the medal index and price, with no confirm
        // box here.
        NetManager.Instance.Send(eReq.StoreChk, null, idx, param.price);
    }

    void _FnBuyCard(MSG_BOX_RETURN ret)
    {
        if (ret != MSG_BOX_RETURN.OK)
        {
            return;
        }

        switch ((SHOP_TYPE)storeItem.store_type)
        {
            case SHOP_TYPE.STARTER_PACK:
                string text = UIUtil.GetText(SYSTEM_STRING.STARTER_PACK_CONFIRM);
                // Starter packs get a second confirm box; only its OK sends the CardStore request.
                UIManager.Instance.MessageQue(UIUtil.GetText(SYSTEM_STRING.CONFIRM), text, MSG_BOX_TYPE.OKCANCEL, _FnBuyCardCheckLrig);
                break;
            case SHOP_TYPE.BOOSTER_PACK:
            case SHOP_TYPE.FREE_BOOSTER:
                NetManager.Instance.Send(eReq.CardStore,null, storeItem.goods_id, m_currency, storeItem.store_type);
                break;
            default:
                // The open shop screen shows the new bought counts as soon as the answer is in.
                NetManager.Instance.Send(eReq.ItemStore, ret => m_subScenes[m_curScene].UpdateUI(), storeItem.goods_id);
                break;
        }
    }

    void _FnBuyCardCheckLrig(MSG_BOX_RETURN ret)
    {
        if (ret != MSG_BOX_RETURN.OK)
        {
            return;
        }

        NetManager.Instance.Send(eReq.CardStore, null, storeItem.goods_id, m_currency, storeItem.store_type);
    }
}
