using UnityEngine;

/// <summary>
/// Sits beside a UITexture and shows a texture loaded from a bundle through ResourceMng.
/// ReleaseTexture must be called before the object is destroyed.
/// </summary>
public class ImageLoader : MonoBehaviour
{
    private UITexture m_texture;

    private string m_path = string.Empty;
    private string m_name = string.Empty;

    /// <summary>
    /// ResourceMng's request id; 0 while nothing is requested.
    /// </summary>
    private int m_instanceKey = 0;

    /// <summary>
    /// Loads texture name of the bundle folder bundlePath (e.g. "texture_cardthumnail") and shows
    /// it when it arrives. The texture shown before is released first.
    /// </summary>
    public void LoadTexture(string bundlePath, string name)
    {
        ReleaseTexture();

        if (m_texture == null)
        {
            m_texture = GetComponent<UITexture>();
        }

        m_path = bundlePath;
        m_name = name;

        m_instanceKey = ResourceMng.Load<Texture2D>(bundlePath, name, (Object obj) => { _OnLoaded(bundlePath, name, obj); });
    }

    /// <summary>
    /// Hands the texture back to ResourceMng (or drops the waiting request) and clears the picture.
    /// </summary>
    public void ReleaseTexture()
    {
        if (m_instanceKey != 0)
        {
            ResourceMng.SafeRelease(m_path, m_name, m_instanceKey);
        }

        m_instanceKey = 0;
        m_path = string.Empty;
        m_name = string.Empty;

        if (m_texture != null)
        {
            m_texture.mainTexture = null;
        }
    }

    private void _OnLoaded(string path, string name, Object obj)
    {
        // A texture that arrives after this loader moved on to another one (or was destroyed) is
        // not shown.
        if (this == null || m_path != path || m_name != name)
        {
            return;
        }

        if (m_texture != null)
        {
            m_texture.mainTexture = obj as Texture2D;
        }
    }
}
