/*
 * Fills a reward card widget from a reward record. For card rewards it looks up the card's data by
 * the item's main parameter, shows its name and grade, and loads its full image. Unit cards and
 * spell-type cards read different data tables but fill the same widgets.
 */
using UnityEngine;

public class UIRewardCard : MonoBehaviour {

	public UILabel		labelName;
	public UILabel		labelDesc;

	public GradeCtrl	gradeCtrl;

	public ImageLoader	texCardImage;

	private Reward_Data_Param	m_reward;

	public void Set( Reward_Data_Param _reward ) {
		m_reward = _reward;

		// Only rewards whose first item is SPC_ITEM_ID.CARD update the display; any other reward is
		// stored but leaves labels, grade and image untouched.
		if ( m_reward.item_0_id != (int)SPC_ITEM_ID.CARD ) {
			return;
		}

		CARD_TYPE card_type = UIUtil.GetCardType( m_reward.item_0_main_param );

		// Card types other than these four match no case, so the display stays unchanged.
		switch( card_type ) {
		case CARD_TYPE.RULIGU:
		case CARD_TYPE.SHIGUNI:
			{
				CardUnit_Data_Param _param = SelectorDB.Instance.GetParam<CardUnit_Data_Param>( m_reward.item_0_main_param );
				labelName.text = _param.name_tw;
				// Rarity is shifted up by one before display, so rarity 0 shows as grade 1.
				gradeCtrl.Set( _param.rarity+1 );

				texCardImage.LoadTexture( "texture_cardoriginal", ResPath.GenCardName( card_type, _param, CARD_IMAGE_TYPE.FULL ) );
			}
			break;
		case CARD_TYPE.ARTS:
		case CARD_TYPE.SPELL:
			{
				CardSpell_Data_Param _param = SelectorDB.Instance.GetParam<CardSpell_Data_Param>( m_reward.item_0_main_param );
				labelName.text = _param.name_tw;
				gradeCtrl.Set( _param.rarity+1 );

				texCardImage.LoadTexture( "texture_cardoriginal", ResPath.GenCardName( card_type, _param, CARD_IMAGE_TYPE.FULL ) );
			}
			break;
		}
	}
}
