/*
 * Builds the card list for one starter pack. Set makes one grid item per unit of amount for each
 * starter sheet row with a matching starter_id, so a card with amount 2 appears twice. Each item
 * carries the card ID as its button parameter, loads the card's thumbnail and is named for
 * ordering. Items are added on every Set and only removed by DisableUI, which releases their
 * textures and destroys them.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPopupLineUpStarter : UIPopUp
{
    public UILabel labelTitle;
    public GameObject prefabItem;
    public UIGrid grid;
    
    List<ImageLoader> m_items = new List<ImageLoader>();

    public override void UpdateUI()
    {
        base.UpdateUI();
    }

    public void Set(int starterID)
    {
        Starterpack_Data_Sheet table = SelectorDB.Instance.GetSheet<Starterpack_Data_Sheet>(0);

        foreach (var line in table.list)
        {
            if (line.starter_id != starterID)
                continue;
                
            for (int j = 0; j < line.amount; j++)
            {
                GameObject go = NGUITools.AddChild(grid.gameObject, prefabItem);
                ImageLoader item = go.GetComponent<ImageLoader>();
                UIButtonClick btn = go.GetComponent<UIButtonClick>();
				btn.m_EventParam = line.card_id.ToString();
                m_items.Add(item);
				item.LoadTexture ("texture_cardthumnail", ResPath.GenCardName(line.card_id, CARD_IMAGE_TYPE.THUMNAIL));
				// The name is a two-digit type sort ID followed by the ten-digit card ID, e.g.
				// sort ID 3 and card 1205 give "030000001205".
				item.name = string.Format("{0:D2}{1:D10}", UIUtil.GetTypeToSortID(UIUtil.GetCardType(line.card_id)), line.card_id);
            }
        }
        grid.Reposition();

        OpenUI();
    }
    
    public override void DisableUI()
    {
        foreach (var item in m_items)
        {
            item.ReleaseTexture();
            // The texture is released before the object is destroyed, while the ImageLoader still
            // exists to do so.
            Destroy(item.gameObject);
        }
        m_items.Clear();
    }

    void _OnOpenDetailPopup(object obj)
    {
        // Receives the card_id string stored on the clicked item.
        int id = int.Parse(obj.ToString());
        UIPopupCardDetail detail = UIManager.Instance.GetPopupUI<UIPopupCardDetail>();
        detail.OpenUI();
        detail.SetInfo(id);
    }
}
