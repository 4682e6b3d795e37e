using UnityEngine;

/// <summary>
/// Shows a BannerParam in its UIItemBanner, the image downloaded from the download server; with
/// no banner it hides.
/// </summary>
public class UIBanner : MonoBehaviour
{
	public UIItemBanner itemBanner;

	public void Set(BannerParam param)
	{
		NGUITools.SetActive(itemBanner.gameObject, param != null);

		if (param == null)
			return;

		itemBanner.ID = param.ID;
		itemBanner.SetItem(SelectorData.GD.Server.DownLoadServer + "/" + param.ImagePath, param.Title, param.Dates, param.Param);
	}
}
