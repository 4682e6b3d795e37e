/*
 * Fills one slot-extension shop row and gives every child button this row's storeID, not a passed
 * value, as its event parameter.
 */
using UnityEngine;

public class UIItemSlotExtend : MonoBehaviour
{
    public int storeID;

    public UILabel labelName;
    public UILabel labelDesc;
    public UILabel labelCurCount;
    public UILabel labelPrice;

    private UIButtonClick[] m_btnClicks;
    public GameObject[] goInfos;

    public string priceFormat = string.Empty;

    void Awake()
    {
        m_btnClicks = gameObject.GetComponentsInChildren<UIButtonClick>(true);
    }

    public void SetItem(string _itemName, int _itemPrice, string _desc, string _Count, bool isEnable = true)
    {
        labelName.text = _itemName;
        labelDesc.text = _desc;
        labelPrice.text = string.Format(priceFormat, _itemPrice);
        labelCurCount.text = _Count;

        // goInfos[0] shows when isEnable is true and goInfos[1] otherwise, so exactly one of the
        // two is active.
        NGUITools.SetActive(goInfos[0], isEnable);
        NGUITools.SetActive(goInfos[1], !isEnable);

        foreach (UIButtonClick item in m_btnClicks)
        {
            item.m_EventParam = this.storeID.ToString();
        }
    }
}
