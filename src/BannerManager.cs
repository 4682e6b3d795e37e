using UnityEngine;

/// <summary>
/// Finds the banner of a screen position in the Banner table. The table is not one of SelectorDB's
/// (eDB has no Banner), so the manager loads its bundle ("db", "banner") itself when it wakes; until
/// it arrives no banner is found.
/// </summary>
public class BannerManager : MonoBehaviour
{
	static BannerManager s_instance = null;

	Banner_Data m_table = null;

	public static BannerManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType(typeof(BannerManager)) as BannerManager;

				if (s_instance == null)
				{
					GameObject temp = new GameObject("[BannerManager]");
					s_instance = temp.AddComponent<BannerManager>();
				}
			}
			return s_instance;
		}
	}

	/// <summary>
	/// The table has arrived; UIManager waits for it before opening a screen that shows banners.
	/// </summary>
	public bool IsLoaded
	{
		get { return m_table != null; }
	}

	void Awake()
	{
		s_instance = this;
		DontDestroyOnLoad(gameObject);

		ResourceMng.Load<Banner_Data>("db", "banner", _OnLoaded);
	}

	void OnDestroy()
	{
		if (s_instance == this)
			s_instance = null;
	}

	void _OnLoaded(Object obj)
	{
		m_table = obj as Banner_Data;
	}

	/// <summary>
	/// The banner in use at pos for a screen and tab, banner id pos + screen * 1000 + tab: the shop's
	/// booster screen (2) on its WM tab (1) is 22002001. Null when there is none.
	/// </summary>
	public BannerParam GetBannerParam(BANNER_POS pos, int screen, int tab)
	{
		if (m_table == null)
			return null;

		Banner_Data_Param row = m_table.GetSheet(0).GetParam((int)pos + screen * 1000 + tab) as Banner_Data_Param;

		if (row == null || row.use == 0)
			return null;

		return new BannerParam(row);
	}
}
