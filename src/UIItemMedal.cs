/*
 * Fills one medal shop row with count, price and bonus text, places the currency mark right after
 * the count, and gives every child button the notice as its event parameter.
 */
using UnityEngine;

public class UIItemMedal : MonoBehaviour
{
    public UILabel labelCount;
    public UILabel labelPrice;
    public UILabel labelSale;
    public Transform currency;

    private UIButtonClick[] m_btnClicks;

    public string priceFormat = string.Empty;
    public string priceSale = string.Empty;

    void Awake()
    {
        m_btnClicks = gameObject.GetComponentsInChildren<UIButtonClick>(true);
    }

    public void SetItem(int _itemCount, int _itemPrice, int _Sale, string _notice)
    {
        labelCount.text = _itemCount.ToString();

        Vector3 vec = currency.localPosition;
        // For example, a count label at x = 100 with width 40 puts the currency mark at x = 140.
        vec.x = labelCount.transform.localPosition.x + labelCount.width;
        currency.localPosition = vec;

        labelPrice.text = string.Format(priceFormat, _itemPrice);

        // A sale of zero or less clears the bonus text.
        if (_Sale > 0)
        {
            labelSale.text = UIUtil.GetText(SYSTEM_STRING.WM_BONUS_FMT, _Sale);
        }
        else
        {
            labelSale.text = string.Empty;
        }

        foreach (UIButtonClick item in m_btnClicks)
        {
            item.m_EventParam = _notice;
        }
    }
}
