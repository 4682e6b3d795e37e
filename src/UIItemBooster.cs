using UnityEngine;

/// <summary>
/// Booster pack entry. goFrees and labelPrices are indexed by the CURRENCY value, so they must
/// follow the enum's order.
/// </summary>
public class UIItemBooster : MonoBehaviour
{
    public UILabel labelCount;
    public UILabel labelPrice;
    public GameObject[] goFrees;
    public UILabel[] labelPrices;


    private UIButtonClick[] m_btnClicks;

    public string countFormat = string.Empty;
    public string priceFormat = string.Empty;

    void Awake()
    {
        // Disabled children are included, so buttons that start hidden also get the event
        // parameter.
        m_btnClicks = gameObject.GetComponentsInChildren<UIButtonClick>(true);
    }

    public void SetItem(int _itemCount, CURRENCY currency, int _itemPrice, string _notice, bool isFree)
    {
        labelCount.text = string.Format(countFormat, _itemCount);
        labelPrice.text = string.Format(priceFormat, currency, _itemPrice);

        foreach (UIButtonClick item in m_btnClicks)
        {
            item.m_EventParam = _notice;
        }

        // For a free draw the price label is cleared, and the price is shown on the label for that
        // currency instead; a paid one hides that currency's free mark.
        NGUITools.SetActive(goFrees[(int)currency], isFree);
        if (isFree)
        {
            labelPrice.text = string.Empty;

            if (labelPrices[(int)currency] != null)
            {
                labelPrices[(int)currency].text = "WMx"+_itemPrice;
            }
        }
    }
}
