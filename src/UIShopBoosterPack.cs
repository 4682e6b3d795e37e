/*
 * Builds the booster-pack shop's two lists, one per currency, and keeps one row per store entry in
 * m_items. UpdateUI builds them on its first call and then sets each row as free or paid.
 * _OnChangeTab shows one list, hides the other and loads the banner for that tab.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIShopBoosterPack : UIBase
{
    /// <summary>
    /// Names match bill_type strings, and values index scrollLists.
    /// </summary>
    public enum TAB
    {
        WM, SP
    }

    public UIShopListCtrl[] scrollLists;
    public UIBanner bannerBooster;
    public UISprite sprSelected;
    public UISprite sprFree;

    private TAB m_curTab;
    private bool m_inited;
    /// <summary>
    /// Maps each booster-pack store entry to its row, so UpdateUI can refresh rows without
    /// rebuilding them.
    /// </summary>
    private Dictionary<Store_Data_Param, UIItemBooster> m_items = new Dictionary<Store_Data_Param, UIItemBooster>();

    public override void UpdateUI()
    {
        UINotificationCenter.Instance.PostNotification(NOTIFICATION.SHOW_TITLE, true, SYSTEM_STRING.BOOSTER_PACK_SHOP, true);

        // The list is built only once. Every open shows each row as the account stands, free or paid.
        if (!m_inited)
        {
            Init();
        }

        foreach (KeyValuePair<Store_Data_Param, UIItemBooster> pair in m_items)
        {
            Store_Data_Param param = pair.Key;
            CURRENCY currency = (CURRENCY)System.Enum.Parse(typeof(CURRENCY), param.bill_type);

            // 무료 가챠 인경우.
            if (param.cp_goods_id != -1 && SelectorData.MyData.EnableFreeGacha(currency) && !TutorialMng.IsProgressing)
            {
                // A free row shows the linked entry's count and price and passes that entry's ID,
                // so buying acts on the linked entry.
                Store_Data_Param param2 = SelectorDB.Instance.GetParam<Store_Data_Param>(param.cp_goods_id);
                pair.Value.SetItem(param2.count, currency, param2.price, "" + param2.ID, true);
            }
            else
            {
                pair.Value.SetItem(param.count, currency, param.price, "" + param.ID, false);
            }
        }

        // The free mark follows only the SP free-draw state.
        NGUITools.SetActive(sprFree.gameObject, SelectorData.MyData.EnableFreeGacha(CURRENCY.SP));
    }


    public override void DisableUI() { }

    void Init()
    {
        Store_Data_Sheet sheet = SelectorDB.Instance.GetSheet<Store_Data_Sheet>();

        foreach (Store_Data_Param param in sheet.list)
        {

            // Only booster-pack entries go in this list.
            if (param.store_type != (int)SHOP_TYPE.BOOSTER_PACK)
                continue;

            GameObject go;
            // bill_type must be "WM" or "SP"; Enum.Parse throws otherwise.
            TAB tab = (TAB)System.Enum.Parse(typeof(TAB), param.bill_type);

            go = scrollLists[(int)tab].AddChildGrid();

            UIItemBooster item = go.GetComponent<UIItemBooster>();
            m_items.Add(param, item);
            // The row name is zero-padded to three digits, for example ID 7 gives "007.Item".
            item.name = string.Format("{0:D3}.Item", param.ID);

        }

        m_inited = true;

        // The shop opens on the WM tab.
        _OnChangeTab(TAB.WM);
    }

    void _Reposition()
    {
        scrollLists[(int)TAB.WM].Reposition();
        scrollLists[(int)TAB.SP].Reposition();
    }

    void _OnChangeTab(object obj)
    {
        // obj may be a TAB value or its name as text; both parse to the same tab.
        m_curTab = (TAB)System.Enum.Parse(typeof(TAB), obj.ToString());

        NGUITools.SetActive(scrollLists[(int)m_curTab].gameObject, true);
        // 1 - index picks the other list, which works because there are exactly two tabs.
        NGUITools.SetActive(scrollLists[1 - (int)m_curTab].gameObject, false);

        // Banner slot is tab + 1: WM uses 1 and SP uses 2.
        BannerParam param = BannerManager.Instance.GetBannerParam(BANNER_POS.Shop, 2, (int)m_curTab + 1);

        bannerBooster.Set(param);

        // Both lists are repositioned 0.01s later rather than in this call.
        base.Invoke("_Reposition", 0.01f);
    }

    void _OnShowLineUp()
    {
        UIPopupLineUp popup = UIManager.Instance.GetPopupUI<UIPopupLineUp>();
        popup.Set(m_curTab);
    }
}
