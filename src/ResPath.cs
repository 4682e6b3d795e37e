using UnityEngine;

/// <summary>
/// Texture names of card images. A card's images are named after its image id (cardimg_id):
/// the full card "card_&lt;id&gt;", its thumbnail "thum_&lt;id&gt;" and its illustration
/// "illust_&lt;id&gt;", in the bundles texture_cardoriginal and texture_cardthumnail.
/// </summary>
public static class ResPath
{
	static string _GenName(string imageID, CARD_IMAGE_TYPE type)
	{
		switch (type)
		{
			case CARD_IMAGE_TYPE.THUMNAIL:
				return "thum_" + imageID;
			case CARD_IMAGE_TYPE.ILLUST:
				return "illust_" + imageID;
			default:
				return "card_" + imageID;
		}
	}

	/// <summary>
	/// By card table id; an empty name when no card table holds the id.
	/// </summary>
	public static string GenCardName(int cardID, CARD_IMAGE_TYPE type)
	{
		return GenCardName(new CardBase(cardID), type);
	}

	public static string GenCardName(CardBase card, CARD_IMAGE_TYPE type)
	{
		string imageID = card.ResPath;
		return string.IsNullOrEmpty(imageID) ? string.Empty : _GenName(imageID, type);
	}

	public static string GenCardName(CARD_TYPE cardType, CardUnit_Data_Param param, CARD_IMAGE_TYPE type)
	{
		return _GenName(param.cardimg_id, type);
	}

	public static string GenCardName(CARD_TYPE cardType, CardSpell_Data_Param param, CARD_IMAGE_TYPE type)
	{
		return _GenName(param.cardimg_id, type);
	}
}
