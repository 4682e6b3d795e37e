/*
 * Shows the current mission and plays the clear sequence. UpdateUI starts CT_TakeEffect for a
 * completed mission, shows the current one, or closes when none remain. After the get tween and
 * effect, the clear rewards open in UIPopupMSReward, whose callback on closing runs CT_ShowEffect
 * to move the progress effect and call UpdateUI again, which checks for any further completed
 * mission. The effect object is created on use and destroyed on disable.
 */
using UnityEngine;
using System.Collections;

public class UIPopupMission : UIPopUp {

	public UILabel labelTitle;
	public UILabel labelProgress;
	public UILabel labelProgressCur;
	public UILabel labelProgressMax;
	public UIProgressBar progress;

	public UILabel labelDesc;
	public UILabel labelImportant;
	
	public UIItemMSReward rewardIcon;

	public UITweenPlayer tweenGetEffect;
	public UITweenPlayer tweenProgEffect;

	public Transform transCurSor;

	public GameObject prefabEffect;

	CommonEffect m_getEffect = null;

	public Vector3 start = Vector3.zero;
	public Vector3 end = Vector3.zero;

	int m_curPos = 1;

	public override void UpdateUI ()
	{
		// Created on first use and again after OnDisable has destroyed it.
		if(m_getEffect == null)
		{
			GameObject effect = Instantiate(prefabEffect) as GameObject;
			m_getEffect = effect.GetComponent<CommonEffect>();
			NGUITools.SetActive(effect, false);
			effect.transform.parent = transform;
			NGUITools.SetLayer(effect, LayerMask.NameToLayer("GUI"));
			m_getEffect.SetRenderQueue(3050);
		}

		MissionData md = MissionManager.GetCompleteMissions();

		if(md != null) {

			StartCoroutine( CT_TakeEffect(md) );

		} else {

			MissionData cm = MissionManager.CurMission();

			if(cm != null) {
				_SetMissionInfo(cm);
				UINotificationCenter.Instance.PostNotification(NOTIFICATION.UPDATE_MISSION_UI);
			} else {
				// With no current mission, the popup closes and the mission button is hidden.
				CloseUI();
				UINotificationCenter.Instance.PostNotification(NOTIFICATION.MISSION_BTN_SHOW, false);
				UINotificationCenter.Instance.PostNotification(NOTIFICATION.UPDATE_MISSION_UI);
			}
		}


	}

	IEnumerator CT_TakeEffect(MissionData cm)
	{
		_SetMissionInfo(cm);
		
		yield return new WaitForSeconds(UIManager.FADE_IN_TIME);
		
		NGUITools.SetActive(tweenGetEffect.gameObject, true);
		tweenGetEffect.Play(10101, true);
		
		yield return new WaitForSeconds(tweenGetEffect.GetDuration(10101));
		
		m_getEffect.transform.position = tweenGetEffect.transform.position;
		NGUITools.SetActive(m_getEffect.gameObject, true);
		
		yield return new WaitForSeconds(m_getEffect.Duration + 0.2f);

		Mission_Data_Param param = SelectorDB.Instance.GetParam<Mission_Data_Param>(cm.ID);

		System.Collections.Generic.List<int> items = new System.Collections.Generic.List<int>();
		// Zero marks an empty reward slot, so only nonzero rewards reach the popup.
		if(param.reward_1 != 0)
			items.Add(param.reward_1);

		if(param.reward_2 != 0)
			items.Add(param.reward_2);

		if(param.reward_3 != 0)
			items.Add(param.reward_3);



		UIPopupMSReward rewarPopup = UIManager.Instance.GetPopupUI<UIPopupMSReward>();
		rewarPopup.SetItems(UIUtil.GetText(SYSTEM_STRING.MISSION_CLEAR), 
		                    UIUtil.GetText(SYSTEM_STRING.CLEAR_REWARD_DESC)
		                    ,items.ToArray()
		                    , _FnRewardPopup);

	}

	void _FnRewardPopup()
	{
		StartCoroutine(CT_ShowEffect());
	}

	IEnumerator CT_ShowEffect()
	{
		yield return new WaitForSeconds(0.5f);
		
		Mission_Data_Sheet sheet = SelectorDB.Instance.GetSheet<Mission_Data_Sheet>();
		
		// The position along start to end follows mission ID: with 10 missions, ID 4 gives (4-1)/9
		// = 0.33.
		tweenProgEffect.transform.localPosition = Vector3.Lerp(start, end, (float)(m_curPos -1) / (float)(sheet.list.Count - 1));
		
		NGUITools.SetActive(tweenProgEffect.gameObject, true);

		tweenProgEffect.Play(10101, true);
		
		yield return new WaitForSeconds(tweenProgEffect.GetDuration(10101));

		UpdateUI();
	}

	void _SetMissionInfo(MissionData md)
	{
		NGUITools.SetActive(tweenGetEffect.gameObject, false);
		NGUITools.SetActive(tweenProgEffect.gameObject, false);
		
		Mission_Data_Sheet sheet = SelectorDB.Instance.GetSheet<Mission_Data_Sheet>();
		Mission_Data_Param param = SelectorDB.Instance.GetParam<Mission_Data_Param>(md.ID);

		// Kept for CT_ShowEffect, which places the progress effect at this mission's slot.
		m_curPos = md.ID;

		labelTitle.text = param.mission_title_tw;
		
		string[] countInfo = UIUtil.GetMissionTargetString(md.MissionType, param.mission_param0, md.Cur, md.Target);

		labelProgress.text = countInfo[0];
		labelProgressCur.text = countInfo[1];
		labelProgressMax.text = countInfo[2];
		
		// The bar divides by the count while the cursor divides by count minus one: with 10
		// missions, ID 10 gives a bar of 0.9 but a cursor at end.
		progress.value = (float)(param.ID -1) / (float)sheet.list.Count;

		transCurSor.localPosition = Vector3.Lerp(start, end, (float)(param.ID - 1) / (float)(sheet.list.Count -1));

		labelDesc.text = param.clear_condition_tw;
		labelImportant.text = param.clear_refer_tw;
		
		// Only the first reward is shown as the icon.
		rewardIcon.SetItem(param.reward_1);
	}

	void OnDisable()
	{

		if(m_getEffect != null)
		{
			Destroy(m_getEffect.gameObject);
			m_getEffect = null;

			// Dropping the reward popup's callback keeps its closing from calling back into this
			// popup.
			UIPopupMSReward rewarPopup = UIManager.Instance.GetPopupUI<UIPopupMSReward>();
			rewarPopup.ClearCallBack();
		}
	}
	
}
