/*
 * Shows one reward kind either as a card thumbnail loaded by the image loader or as an item
 * sprite. The kind's category from UIUtil picks the path, and the optional name label is filled
 * when it is assigned.
 */
using UnityEngine;

public class UIItemMSReward : MonoBehaviour
{
	public ImageLoader imgLoader;
	public UISprite sprItemIcon;
	public UILabel labelName;

	public void SetItem(int kind)
	{	
		UIUtil.CATEGORY cate = UIUtil.GetCategory (kind);
		
		ParamBase pb = null;
		switch(cate) 
		{
		case UIUtil.CATEGORY.LRIG:
		case UIUtil.CATEGORY.SIGN:
			// Cards use the loaded texture, so the sprite is hidden and its name cleared; the
			// texture and label are set only when the card parameter is found.
			NGUITools.SetActive(sprItemIcon.gameObject, false);
			NGUITools.SetActive(imgLoader.gameObject, true);

			sprItemIcon.spriteName = string.Empty;
			pb = SelectorDB.Instance.GetParam<CardUnit_Data_Param>(kind);
			
			if(pb != null)
			{
				imgLoader.LoadTexture("texture_cardthumnail", 
				                      ResPath.GenCardName(UIUtil.GetCardType(kind), pb as CardUnit_Data_Param, CARD_IMAGE_TYPE.THUMNAIL));
				
			}
			if (labelName != null && pb != null)
				labelName.text = (pb as CardUnit_Data_Param).name_tw;

			break;
		case UIUtil.CATEGORY.ARTS:
		case UIUtil.CATEGORY.SPELL:
			NGUITools.SetActive(sprItemIcon.gameObject, false);
			NGUITools.SetActive(imgLoader.gameObject, true);
			sprItemIcon.spriteName = string.Empty;
			pb = SelectorDB.Instance.GetParam<CardSpell_Data_Param>(kind);
			
			if(pb != null)
			{
				imgLoader.LoadTexture("texture_cardthumnail", 
				                      ResPath.GenCardName(UIUtil.GetCardType(kind), pb as CardSpell_Data_Param, CARD_IMAGE_TYPE.THUMNAIL));
				
			}
			if (labelName != null && pb != null)
				labelName.text = (pb as CardSpell_Data_Param).name_tw;
			
			break;
			
		case UIUtil.CATEGORY.ITEM:
			// Items show their sprite at native size, and the kind needs an entry in the item
			// sheet, since its image and name are read directly.
			NGUITools.SetActive(sprItemIcon.gameObject, true);
			NGUITools.SetActive(imgLoader.gameObject, false);
			


				Item_Data_Param item_pb = SelectorDB.Instance.GetParam<Item_Data_Param>(kind);
			sprItemIcon.spriteName = item_pb.item_img;
			sprItemIcon.MakePixelPerfect();
			
			if (labelName != null)
				labelName.text = item_pb.name_tw;
			break;
		// Notification rewards hide both icons and leave the label as it was.
		case UIUtil.CATEGORY.NOTIFICANTION:
			NGUITools.SetActive(sprItemIcon.gameObject, false);
			NGUITools.SetActive(imgLoader.gameObject, false);
			break;
		}
	}
}
