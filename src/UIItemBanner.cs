/*
 * Fills one banner: its image, title and extra text, and the event parameter of its UIButtonClick.
 * One SetItem overload takes a texture; the other downloads the image with WWW and shows it when
 * the download ends.
 */
using UnityEngine;
using System.Collections;

public class UIItemBanner : MonoBehaviour
{
    public UITexture texMainImage;
    public UILabel labelTitle;
    public UILabel labelEtc;

    private UIButtonClick m_btnClick;

    /// <summary>
    /// Starts at -1 and is only read and written through ID here.
    /// </summary>
    private int m_idx = -1;

    public int ID
    {
        get { return m_idx; }
        set { m_idx = value; }
    }

    void Awake()
    {
        // Null when this object has no UIButtonClick; SetItem then skips the event parameter.
        m_btnClick = gameObject.GetComponent<UIButtonClick>(); 
    }

    public void SetItem(Texture2D _texture, string _title, string _ext, string _notice)
    {

        texMainImage.mainTexture = _texture;
        texMainImage.MakePixelPerfect();

        if (labelTitle != null)
        {
            labelTitle.text = _title;
        }
        if (labelEtc != null)
        {
            labelEtc.text = _ext;
        }
        if (m_btnClick != null)
        {
            m_btnClick.m_EventParam = _notice;
        }
    }
    public void SetItem(string _imageURL, string _title, string _ext, string _notice)
    {
        // Labels are set at once, while the image arrives later.
        StartCoroutine(CR_ImageDownLoad(_imageURL));
        
        if (labelTitle != null)
        {
            labelTitle.text = _title;
        }
        if (labelEtc != null)
        {
            labelEtc.text = _ext;
        }
        if (m_btnClick != null)
        {
            m_btnClick.m_EventParam = _notice;
        }
    }

    IEnumerator CR_ImageDownLoad(string _imageURL)
    {
        WWW www = new WWW(_imageURL);
        yield return www;

        // On a download error the texture keeps whatever it showed before.
        if (string.IsNullOrEmpty(www.error))
        {
            texMainImage.mainTexture = www.texture;
            texMainImage.MakePixelPerfect();
        }

        www.Dispose();
    }

}
