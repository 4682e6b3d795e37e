using UnityEngine;

/// <summary>
/// Darkens the screen with four masks around an open rect, so only that rect stays visible.
/// The rect is given by its centre and size in this object's local space, e.g. "0,0,200,100".
/// </summary>
public class UIRectBlinder : MonoBehaviour
{
	public UIWidget maskTop;
	public UIWidget maskBottom;
	public UIWidget maskLeft;
	public UIWidget maskRight;

	/// <summary>
	/// The area the masks cover, centred on this object.
	/// </summary>
	public int areaWidth = 1280;
	public int areaHeight = 720;

	/// <summary>
	/// Masks everything: an open rect of no size.
	/// </summary>
	public void Show()
	{
		Show(0, 0, 0, 0);
	}

	public void Show(int x, int y, int w, int h)
	{
		NGUITools.SetActive(gameObject, true);

		float halfW = areaWidth * 0.5f;
		float halfH = areaHeight * 0.5f;
		float top = y + h * 0.5f;
		float bottom = y - h * 0.5f;

		_SetMask(maskTop, -halfW, halfW, top, halfH);
		_SetMask(maskBottom, -halfW, halfW, -halfH, bottom);
		_SetMask(maskLeft, -halfW, x - w * 0.5f, bottom, top);
		_SetMask(maskRight, x + w * 0.5f, halfW, bottom, top);
	}

	public void Hide()
	{
		NGUITools.SetActive(gameObject, false);
	}

	void _SetMask(UIWidget mask, float left, float right, float bottom, float top)
	{
		// A mask with no area is hidden.
		bool show = right > left && top > bottom;
		NGUITools.SetActive(mask.gameObject, show);

		if (!show)
			return;

		mask.transform.localPosition = new Vector3((left + right) * 0.5f, (bottom + top) * 0.5f, 0f);
		mask.SetDimensions(Mathf.RoundToInt(right - left), Mathf.RoundToInt(top - bottom));
	}
}
