/*
 * Fills the gacha line-up popup for one shop tab. Set keeps the gacha sheet rows whose currency
 * equals the tab's name, then treats each line-up index as a rarity. A rarity with no row or a
 * zero probability hides its chance and line-up widgets. Otherwise both are shown, and the line-up
 * gets the card IDs from the sheet that the row's lineup field selects. The borders are then sized
 * by the number of shown rarities, the visible line-ups are stacked downward, and the popup opens.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPopupLineUp : UIPopUp
{
    public UILabel labelTitle;
    public UIItemChance[] chances;
    public UIItemLineUp[] lineUps;
    public UISprite[] borders;
    public Transform bottomBorder;
    public float startY = -96.5f;
    
    public override void UpdateUI()
    {
        base.UpdateUI();
    }

    public void Set(UIShopBoosterPack.TAB tab)
    {
        // chances must have at least as many entries as lineUps, because both arrays are indexed
        // by the same lineUpID.
        Gacha_Data_Sheet table = SelectorDB.Instance.GetSheet<Gacha_Data_Sheet>(0);

        var currencyList = table.list.FindAll(rhs => rhs.currency == tab.ToString());

        // 슬롯 갯수만 필요하다. 포문을 돌면서 해당 id가 없으면 불꺼준다.
        int useLineUpCount = 0;
        for (int lineUpID = 0; lineUpID < lineUps.Length; lineUpID++)
        {
            // Find returns the first row with this rarity, and any other rows with the same rarity
            // are ignored.
            Gacha_Data_Param line = currencyList.Find(rhs => rhs.rarity == lineUpID);
            if (line == null)
            {
                chances[lineUpID].Set(lineUpID, 0f);
                NGUITools.SetActive(chances[lineUpID].gameObject, false);
                NGUITools.SetActive(lineUps[lineUpID].gameObject, false);
                continue;
            } else {
                if (line.probability > 0)
                {
                    chances[lineUpID].Set(lineUpID, line.probability);
                    NGUITools.SetActive(chances[lineUpID].gameObject, true);
                    ++useLineUpCount;
                } else {
                    NGUITools.SetActive(chances[lineUpID].gameObject, false);
                    NGUITools.SetActive(lineUps[lineUpID].gameObject, false);
                    continue;
                }
                NGUITools.SetActive(lineUps[lineUpID].gameObject, true);
                
                GachaLineUp_Data_Sheet lineUpTable = SelectorDB.Instance.GetSheet<GachaLineUp_Data_Sheet>(line.lineup);
                List<int> cardIDs = new List<int>();
                foreach (var lineUpRow in lineUpTable.list)
                {
                    cardIDs.Add(lineUpRow.ID);
                }
                lineUps[lineUpID].SetCardList(lineUpID, cardIDs.ToArray());
            }
        }
        
        // Each shown rarity adds 48 units; e.g. 3 shown gives 48 * 2 + 16 = 112, and the bottom
        // border then sits at y = -(112 - 10) = -102.
        int h = (4 * 12) * (useLineUpCount - 1) + 16;
        foreach (var border in borders)
        {
            border.height = h;
        }
        bottomBorder.localPosition = new Vector3(0, -(h - 10), 0);

        // The first placement point lies below the chance rows; e.g. startY -96.5 with 3 shown
        // gives -96.5 - 144 - 30 = -270.5.
        Vector3 lineUpPos = new Vector3(0, startY - (4 * 12 * useLineUpCount) - 30, 0);

        // Walks from the highest rarity down, and each visible line-up is placed below the
        // previous one by that one's own height.
        for (int i = lineUps.Length - 1; i >= 0; i--)
        {
            if (!lineUps[i].gameObject.activeSelf)
                continue;

            lineUps[i].transform.localPosition = lineUpPos;
            lineUpPos.y -= lineUps[i].Height();
        }

        OpenUI();
    }

    /// <summary>
    /// Only the card lists are cleared; the next Set switches every line-up on or off again.
    /// </summary>
    public override void DisableUI()
    {
        foreach (var item in lineUps)
        {
            item.Clear();
        }
    }

    /// <summary>
    /// The parameter is a card ID string from a line-up item, passed to the detail popup as an int.
    /// </summary>
    void _OnOpenDetailPopup(object obj)
    {
        int id = int.Parse(obj.ToString());
        UIPopupCardDetail detail = UIManager.Instance.GetPopupUI<UIPopupCardDetail>();
        detail.OpenUI();
        detail.SetInfo(id);
    }
}
