using UnityEngine;

/// <summary>
/// A card's detail: name, type, level, rarity and the full card image. Callers open it first and
/// then set the card, an owned one or a card table id.
/// </summary>
public class UIPopupCardDetail : UIPopUp
{
	public UILabel labelName;
	public UILabel labelType;
	public UILabel labelLevel;
	public GradeCtrl gradeCtrl;
	public ImageLoader texCardImage;

	/// <summary>
	/// A card table id (line-ups): shown as a new card of that id.
	/// </summary>
	public void SetInfo(int cardID)
	{
		SetInfo(new CardBase(cardID));
	}

	public void SetInfo(CardBase card)
	{
		if (card == null)
		{
			Debug.LogError("UIPopupCardDetail: no card");
			return;
		}

		labelName.text = card.Name;
		labelType.text = UIUtil.CardTypeToString(card._cardType);
		labelLevel.text = card._level.ToString();

		// The grade shown is one above the zero-based rarity.
		gradeCtrl.Set((int)card.Rarity + 1);

		texCardImage.LoadTexture("texture_cardoriginal", ResPath.GenCardName(card, CARD_IMAGE_TYPE.FULL));
	}

	public override void DisableUI()
	{
		texCardImage.ReleaseTexture();
	}
}
