/*
 * Fills one starter pack row: its price text, its image by name from texture_starterpack, and the
 * notice as every child button's event parameter.
 */
using UnityEngine;

public class UIItemStarter : MonoBehaviour
{
    public UILabel labelPrice;
    public ImageLoader imageLoader;

    private UIButtonClick[] m_btnClicks;

    public string priceFormat = string.Empty;

    void Awake()
    {
        m_btnClicks = gameObject.GetComponentsInChildren<UIButtonClick>(true);
    }

    public void SetItem(CURRENCY currency, int _itemPrice, string imgName, string _notice)
    {
        // priceFormat receives the currency as {0} and the price as {1}.
        labelPrice.text = string.Format(priceFormat, currency, _itemPrice);

        imageLoader.LoadTexture("texture_starterpack", imgName);

        foreach (UIButtonClick item in m_btnClicks)
        {
            item.m_EventParam = _notice;
        }
    }
}
