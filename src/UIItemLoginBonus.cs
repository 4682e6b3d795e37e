using UnityEngine;

/// <summary>
/// One day of the login-bonus calendar: the day, its reward (a card reward through UIRewardCard,
/// any other an Item table sprite) and whether it is today's or already taken.
/// </summary>
public class UIItemLoginBonus : MonoBehaviour
{
	public enum DAILY_REWARD_STATE
	{
		NONE,
		TODAY,
		TAKED,
	}

	/// <summary>
	/// The tween group of the "taken" stamp.
	/// </summary>
	const int TAKE_ANIGRP_IDX = 10101;

	public UILabel labelDay;
	public UILabel labelAmount;
	public UISprite sprItemIcon;
	public UIRewardCard rewardCard;
	public GameObject goToday;
	public GameObject goTaked;
	public UITweenPlayer tweenTake;

	bool m_isCard = false;

	/// <summary>
	/// How long the "taken" tween plays.
	/// </summary>
	public float GetAniDuration
	{
		get { return tweenTake.GetDuration(TAKE_ANIGRP_IDX); }
	}

	/// <summary>
	/// The reward icon's world position, where the get effect appears.
	/// </summary>
	public Vector3 GetIconPos
	{
		get { return m_isCard ? rewardCard.transform.position : sprItemIcon.transform.position; }
	}

	public void SetItem(Reward_Data_Param param, DAILY_REWARD_STATE state)
	{
		labelDay.text = param.ID.ToString();
		labelAmount.text = param.item_0_amount.ToString();

		// A card reward (its card id is item_0_main_param) shows the card.
		m_isCard = (param.item_0_id == (int)SPC_ITEM_ID.CARD);
		NGUITools.SetActive(rewardCard.gameObject, m_isCard);
		NGUITools.SetActive(sprItemIcon.gameObject, !m_isCard);

		if (m_isCard)
		{
			rewardCard.Set(param);
		}
		else
		{
			Item_Data_Param item = SelectorDB.Instance.GetParam<Item_Data_Param>(param.item_0_id);
			sprItemIcon.spriteName = (item != null) ? item.item_img : string.Empty;
		}

		NGUITools.SetActive(goToday, state == DAILY_REWARD_STATE.TODAY);
		NGUITools.SetActive(goTaked, state == DAILY_REWARD_STATE.TAKED);
	}

	/// <summary>
	/// Today's reward is taken: the stamp shows with its tween.
	/// </summary>
	public void GetRewarPlayTween()
	{
		NGUITools.SetActive(goTaked, true);
		tweenTake.Play(TAKE_ANIGRP_IDX, true);
	}
}
