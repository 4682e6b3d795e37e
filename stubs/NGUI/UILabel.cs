// Stand-in for NGUI's UILabel: keeps its text; unless a width/height is set, its size follows the text (10 px a character, 20 px a line).
using UnityEngine;

public class UILabel : UIWidget
{
	public const int CharWidth = 10;
	public const int LineHeight = 20;

	[SerializeField] protected string mText = "";
	bool mWidthSet;
	bool mHeightSet;

	public string text { get { return mText; } set { mText = value ?? ""; } }

	public override int width
	{
		get
		{
			if (mWidthSet) return mWidth;
			int longest = 0;
			foreach (string line in mText.Split('\n')) longest = Mathf.Max(longest, line.Length);
			return Mathf.Max(2, longest * CharWidth);
		}
		set { mWidthSet = true; base.width = value; }
	}

	public override int height
	{
		get { return mHeightSet ? mHeight : mText.Split('\n').Length * LineHeight; }
		set { mHeightSet = true; base.height = value; }
	}
}
