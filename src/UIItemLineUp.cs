using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One rarity of a booster's line-up: its name and a thumbnail per card. Each thumbnail's button
/// posts the card table id.
/// </summary>
public class UIItemLineUp : MonoBehaviour
{
	public UILabel labelRarity;
	public UIGrid grid;
	public GameObject prefabItem;

	/// <summary>
	/// The height above the grid (the rarity name).
	/// </summary>
	public float headerHeight = 0f;

	List<ImageLoader> m_items = new List<ImageLoader>();

	public void SetCardList(int rarity, int[] cardIDs)
	{
		Clear();

		// The rarity names run NORMAL..LEGEND in the String table.
		labelRarity.text = UIUtil.GetText(SYSTEM_STRING.RARITY_NORMAL + rarity);

		for (int i = 0; i < cardIDs.Length; i++)
		{
			GameObject go = NGUITools.AddChild(grid.gameObject, prefabItem);
			ImageLoader item = go.GetComponent<ImageLoader>();
			go.GetComponent<UIButtonClick>().m_EventParam = cardIDs[i].ToString();

			item.LoadTexture("texture_cardthumnail", ResPath.GenCardName(cardIDs[i], CARD_IMAGE_TYPE.THUMNAIL));
			// The grid sorts by name, so the names keep the table's order.
			go.name = string.Format("{0:D3}", i);

			m_items.Add(item);
		}

		grid.Reposition();
	}

	/// <summary>
	/// The header plus one cell height per row of thumbnails.
	/// </summary>
	public float Height()
	{
		int perLine = (grid.maxPerLine > 0) ? grid.maxPerLine : Mathf.Max(1, m_items.Count);
		int lines = (m_items.Count + perLine - 1) / perLine;

		return headerHeight + lines * grid.cellHeight;
	}

	public void Clear()
	{
		foreach (ImageLoader item in m_items)
		{
			item.ReleaseTexture();
			grid.RemoveChild(item.transform);
			Destroy(item.gameObject);
		}
		m_items.Clear();
	}
}
