/*
 * Presents a newly drawn card: SetCardInfo fills the art and rarity display, then Show plays the
 * intro at once or the CT_ShowEffect coroutine stages it over time, with CT_SkipShowEffect as a
 * shorter closing sequence. Clicking the card raises Time.timeScale, which shortens every scaled
 * wait in these coroutines.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("NGUI Support/UI Button Click")]
public class UIGCNewCard : MonoBehaviour
{
    public CardIllust cardIllust;
    public GradeCtrlExt rarity;
    public Animator animeCrad;
    public GameObject animeNew;
    public GameObject[] raritysActives;
    public Animator anime_raritys;
    private CardBase m_card;
    public TweenPosition raritys;
    private Vector3 m_rarityStartPos;
    public int cardRarity = 0;
    public float skipTime;
    void Awake()
    {
        // The rarity display's resting position, restored each time it is shown so an earlier
        // tween leaves no offset.
        m_rarityStartPos = this.rarity.transform.localPosition;
    }
    public void SetCardInfo(CardBase cardBase)
    {
        Init();
        m_card = cardBase;
        this.cardIllust.SetInfo(cardBase._cardType, cardBase._idx, cardBase._level, cardBase.SkillIdx, cardBase.SkillLevel, cardBase.IsWakeUped, cardBase.Rebirth);
        // One above the enum value; this number picks the grade shown and the animator trigger in
        // Show and CT_ShowEffect.
        cardRarity = (int)cardBase.Rarity + 1;
        this.rarity.Set(cardRarity);
    }    
    public void Show()
    {
        animeCrad.SetTrigger("CardAnimation_Start");
        animeNew.SetActive(true);
        switch(cardRarity)
        {
            case 0:
                anime_raritys.SetTrigger("Normal");
                break;
            case 1:
                anime_raritys.SetTrigger("Normail");
                break;
            case 2:
                anime_raritys.SetTrigger("Magic");
                break;
            case 3:
                anime_raritys.SetTrigger("Rare");
                break;
            case 4:
                anime_raritys.SetTrigger("Unique");
                break;
        }
        NGUITools.SetActive(rarity.gameObject, true);
        rarity.transform.localPosition = m_rarityStartPos;
    }
    /// <summary>
    /// Waits one second, then sets the skip state, calls rarity.Play(20102), hides the new mark and
    /// enables the rarity tween; 1.3 seconds of scaled time in all.
    /// </summary>
    public IEnumerator CT_SkipShowEffect()
    {
        yield return new WaitForSeconds(1.0f);
        animeCrad.SetTrigger("Skip");
        rarity.Play(20102);
        animeNew.SetActive(false);
        raritys.enabled = true;
        yield return new WaitForSeconds(0.3f);
    }

    public IEnumerator CT_ShowEffect()
    {
        // With skipTime 1 the waits total 0.5 + 0.3 + 2 + 1 + 0.3 = 4.1 seconds of scaled time, or
        // 0.82 real seconds at the clicked timeScale of 5.
        skipTime = 1.0f;
        animeCrad.SetTrigger("CardAnimation_Start");
        NGUITools.SetActive(rarity.gameObject, false);
        rarity.transform.localPosition = m_rarityStartPos;
        yield return new WaitForSeconds(skipTime*0.5f);
        NGUITools.SetActive(rarity.gameObject, true);
        // The sound name comes from rarity: a Rarity value of 2 gives 33 + 2 = 35, formatted as
        // SE_035.
        AudioController.Play(string.Format("SE_{0:D3}", 33 + (int)m_card.Rarity));        
        yield return new WaitForSeconds(skipTime*0.3f);
        rarity.Play(20101);
        animeNew.SetActive(true);
        switch(cardRarity)
        {
            case 0:
                anime_raritys.SetTrigger("Normal");
                break;
            case 1:
                anime_raritys.SetTrigger("Normail");
                break;
            case 2:
                anime_raritys.SetTrigger("Magic");
                break;
            case 3:
                anime_raritys.SetTrigger("Rare");
                break;
            case 4:
                anime_raritys.SetTrigger("Unique");
                break;
        }
        yield return new WaitForSeconds(skipTime*2);
        rarity.Play(20102);
        animeNew.SetActive(false);
        anime_raritys.SetTrigger("Skip");
        yield return new WaitForSeconds(skipTime * 1f);
        yield return new WaitForSeconds(skipTime * 0.3f);
    }
    public void OnClick()
    {
        Debug.Log("SkipClick");
        // WaitForSeconds runs on scaled time, so every pending wait in the coroutines plays five
        // times faster.
        Time.timeScale = 5.0f;
    }

    public void Init()
    {
        for (int i = 0; i < raritysActives.Length; i++)
            raritysActives[i].SetActive(false);
    }
}
