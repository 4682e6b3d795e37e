/*
 * Drives one face-down gacha card: SetCardInfo loads its art, back sprite and rare effect and
 * resets the sibling GaChaAutoPlay, while the caller places it with SetShowingTweenValue, SetScale
 * and the panel depth, then plays tween groups. Awake must run first, because every setter uses
 * the components it caches.
 */
using UnityEngine;

public class GatChaCard : MonoBehaviour
{
	public UITweenPlayer tweenPlayer;
	public CardIllust cardIllust;
	public UISprite sprBack;
	public GameObject goHighEff;
	[HideInInspector]public bool isNew = true;
	
	CardBase m_cardBase;
	
	UITweener[] m_tweens;
	TweenPosition m_showingTween;
	UIButtonClick m_btnEvent;
	
	public long DBIdx
	{
		get { return m_cardBase._dbIdx; }
	}
	public int Idx
	{
		get { return m_cardBase._idx; }
	}
	[HideInInspector]public bool isDraw = false;
	
	float m_baseScale = 0.87f;
	BoxCollider m_collider;
	Vector3 m_baseColliderSize;
	UIPanel m_panel;
	
	GaChaAutoPlay AutoClick;
	int m_depth = 0;
	
	
	void Awake()
	{
		AutoClick = gameObject.GetComponent<GaChaAutoPlay>();
		m_btnEvent = gameObject.GetComponent<UIButtonClick>();
		m_tweens = gameObject.GetComponentsInChildren<UITweener>(true);
		foreach (var tween in m_tweens)
		{
			// If several tweens carry this group, the last one found is kept; one that isn't a
			// TweenPosition leaves the field null.
			if (tween.tweenGroup == 30101)
			{
				m_showingTween = tween as TweenPosition;
			}
		}
		m_collider = gameObject.collider as BoxCollider;
		m_baseColliderSize = m_collider.size;
		m_panel = cardIllust.GetComponent<UIPanel>();
		// The illustration panel's starting depth, kept so ReStorePanelDepth can undo
		// SetPanelDepth.
		m_depth = m_panel.depth;
	}
	
	public void SetCardInfo(CardBase cardBase)
	{
		m_cardBase = cardBase;
		cardIllust.SetInfo(cardBase._cardType, cardBase._idx, cardBase._level, cardBase.SkillIdx, cardBase.SkillLevel, cardBase.IsWakeUped, cardBase.Rebirth);
		
		if (cardBase._cardType == CARD_TYPE.RULIGU || cardBase._cardType == CARD_TYPE.ARTS)
		{
			sprBack.spriteName = "Gacha_card_white";
		}
		else
		{
			sprBack.spriteName = "Gacha_card_black";
		}
		
		// The button posts this database index, and GaChaAutoPlay copies it as its own event
		// parameter.
		m_btnEvent.m_EventParam = cardBase._dbIdx.ToString();
		// A new pack: the card is face down again and its auto-open starts over with this index.
		isDraw = AutoClick.isPlay = false;
		AutoClick.m_EventParam = string.Empty;
		SetCountTime(0f);
		
		// The high effect shows only for RARE (three stars) and above.
		NGUITools.SetActive(goHighEff, cardBase.Rarity >= RARITY.RARE);
	}
	
	public void SetScale(Vector3 scale)
	{
		cardIllust.transform.localScale = scale;
		sprBack.transform.parent.localScale = scale;
		goHighEff.transform.localScale = scale;
		
		// The collider follows the art relative to the 0.87 base scale: scale 1.74 gives factor 2,
		// so a 100 by 150 collider becomes 200 by 300, with depth pinned at 1.
		Vector3 colliderSize = scale / m_baseScale;
		colliderSize.x = m_baseColliderSize.x * colliderSize.x;
		colliderSize.y = m_baseColliderSize.y * colliderSize.y;
		colliderSize.z = 1f;
		
		m_collider.size = colliderSize;
	}
	
	public void SetShowingTweenValue(float delay, Vector3 moveDelta, Vector3 to, float duration = 0.5f)
	{
		// The tween ends at to and starts moveDelta short of it: to (0,0,0) with moveDelta
		// (0,100,0) starts at (0,-100,0).
		m_showingTween.from = to - moveDelta;
		m_showingTween.to = to;
		m_showingTween.delay = delay;
		m_showingTween.duration = duration;
	}
	
	
	public void Play(int grpIdx)
	{
		tweenPlayer.Play(grpIdx, true);
	}
	
	public void SetPanelDepth(int depth)
	{
		m_panel.depth = depth;
	}
	public void ReStorePanelDepth()
	{
		m_panel.depth = m_depth;
	}
	
	public void SetWaitTime(float time)
	{
		AutoClick.waitTime = time;
	}
	
	public void SetCountTime(float time)
	{
		AutoClick.countTime = time;
	}
}
