using UnityEngine;

/// <summary>
/// A card as the gacha shows it: the full card image of its id and the frame of its type, with
/// its level and wake-up mark.
/// </summary>
public class CardIllust : MonoBehaviour
{
	public ImageLoader texIllust;
	public UISprite sprFrame;
	public UILabel labelLevel;
	public GameObject goWakeUp;

	/// <summary>
	/// Frame sprite names by CARD_TYPE: RULIGU, SHIGUNI, ARTS, SPELL.
	/// </summary>
	public string[] frameNames = new string[0];

	public void SetInfo(CARD_TYPE type, int idx, int level, int skillIdx, int skillLevel, bool isWakeUped, int rebirth)
	{
		texIllust.LoadTexture("texture_cardoriginal", ResPath.GenCardName(idx, CARD_IMAGE_TYPE.FULL));

		if ((int)type >= 0 && (int)type < frameNames.Length)
		{
			sprFrame.spriteName = frameNames[(int)type];
		}

		if (labelLevel != null)
		{
			labelLevel.text = level.ToString();
		}

		if (goWakeUp != null)
		{
			NGUITools.SetActive(goWakeUp, isWakeUped);
		}
	}
}
