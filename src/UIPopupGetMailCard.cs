/*
 * Shows a popup for a card received by mail. Thirty hidden thumbnail slots are created once under
 * the grid, on the first UpdateUI or SetCardList. SetCardList shows only the first slot, fills it
 * from the first card, and writes the card's name, type and level into the labels. DisableUI hides
 * the slots but keeps them for reuse. A click on a slot passes the card's _dbIdx string to
 * _OnOpenDetailPopup, which opens the detail popup for that card.
 */
using UnityEngine;
using System.Collections.Generic;
using Repo.CardCategory;

public class UIPopupGetMailCard : UIPopUp
{
    const int SLOT_COUNT = 30;

    public UILabel labelDesc;
    public UILabel labelCardName;
    public UILabel labelType;
    public UILabel labelLevel;
    public GameObject prefabItem;
    public UIGrid grid;

    bool m_isInited = false;
    List<ImageLoader> m_itemList = new List<ImageLoader>();

    public override void UpdateUI()
    {
        base.UpdateUI();

        if (!m_isInited)
            _Init();
    }

    /// <summary>
    /// _cardInfos must hold at least one card; only element 0 is read.
    /// </summary>
    public void SetCardList(string title, CardBase[] _cardInfos)
    {

        if (!m_isInited)
            _Init();

		Debug.Log("m_itemList : " + m_itemList.Count);

        // The slot name set below is a two-digit type sort ID followed by the ten-digit card
        // index, e.g. sort ID 3 and index 42 give "030000000042".
        NGUITools.SetActive(m_itemList[0].gameObject, true);

        //(스프라이트)
        m_itemList[0].LoadTexture("texture_cardthumnail", ResPath.GenCardName(_cardInfos[0], CARD_IMAGE_TYPE.THUMNAIL));

        //(버튼)
        m_itemList[0].GetComponent<UIButtonClick>().m_EventParam = _cardInfos[0]._dbIdx.ToString();

        //(정렬용)
        m_itemList[0].name = string.Format("{0:D2}{1:D10}", UIUtil.GetTypeToSortID(_cardInfos[0]._cardType), _cardInfos[0]._idx);


        //들어왔으니 체크하라는 계약일뿐 해당정보는 상단텍스트로
        labelDesc.text = UIUtil.GetText(SYSTEM_STRING.TAKE_MAIL_CARD, title, _cardInfos[0].Name);
        labelCardName.text = _cardInfos[0].Name;
        labelType.text = UIUtil.CardTypeToString(_cardInfos[0]._cardType);
        labelLevel.text = string.Format("{0}", _cardInfos[0]._level);

        grid.Reposition();
    }

    /// <summary>
    /// The slots stay alive and are only hidden, so _Init never runs a second time on this
    /// instance.
    /// </summary>
    public override void DisableUI()
    {
        foreach (var item in m_itemList)
        {
            NGUITools.SetActive(item.gameObject, false);
        }
    }
    /// <summary>
    /// Pre-creates SLOT_COUNT (30) hidden slots under the grid.
    /// </summary>
    void _Init()
    {
        for (int i = 0; i < SLOT_COUNT; ++i)
        {
            GameObject go = NGUITools.AddChild(grid.gameObject, prefabItem);
            ImageLoader item = go.GetComponent<ImageLoader>();
            NGUITools.SetActive(go, false);
            m_itemList.Add(item);
        }
        m_isInited = true;
    }

    void _OnOpenDetailPopup(object obj)
    {
        // The parameter is the _dbIdx string that SetCardList stored, and it is looked up among
        // the player's own cards.
        long idx = long.Parse(obj.ToString());
        CardBase card = SelectorData.MyData.GetCard(idx);
        UIPopupCardDetail detail = UIManager.Instance.GetPopupUI<UIPopupCardDetail>();
        detail.OpenUI();
        detail.SetInfo(card);
    }
}
