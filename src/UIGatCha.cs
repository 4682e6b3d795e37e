/*
 * Runs the card-pack opening screen for the cards in SelectorData.MyData.gatChaCards. UpdateUI
 * lays out up to seven cards and picks the card backs and the background from the drawn cards,
 * then sets READY. _OnOpen plays the pack animation, after which CT_ShowCardList brings the cards
 * in and moves to DRAW_CARD. Every tap goes through _OnSelectCard: an unflipped card starts
 * CT_DrawCard, and a flipped one opens the detail popup. m_curState decides which taps act,
 * StartSkip and isAllSkip switch later draws to a 5x time scale, and GATCHA_END leaves only the
 * detail popup and the OK button.
 */
using System.Collections;
using UnityEngine;

public class UIGatCha : UIScene
{
    // Child
    public UIGCNewCard newCardResult;

    public UITexture bgTexture;
    public UIAtlas cpAtlas;
    public UIAtlas cpAtlas_Add;
    public UISprite cardpackTexture;
    public UISprite cardpackTexture_Add;

    public UITweenPlayer cardTweenPlayer;
    public UITweenPlayer helperTweenPlayer;
    public UITweenPlayer screenFader;

    public GameObject gatChaCardParent;
    /// <summary>
    /// Slot i of cardObjs and cardBacks shows card i of gatChaCards, in the order UpdateUI walks
    /// the list.
    /// </summary>
    public GatChaCard[] cardObjs = new GatChaCard[7];
    public UISprite[] cardBacks = new UISprite[7];
    public UISprite[] cardPackSprites = new UISprite[2];
    /// <summary>
    /// Indexed by GATCHA_GRADE: 0 silver, 1 gold, 2 rainbow.
    /// </summary>
    public Texture2D[] texBgs = new Texture2D[3];

    /// <summary>
    /// startPos, gap and scale are indexed by layout: 0 for a single card, 1 for three cards, and
    /// in a seven-card pack 3 for cards 0 to 2 and 2 for cards 3 to 6.
    /// </summary>
    public Transform[] startPos;
    public float[] gap, scale;

    public GameObject goSkipBtn;

    public UITweenPlayer cardBottomUp;
    public GameObject goOkBtn;

    public GameObject cardTweenFirst;

    // 등장 스테이트
    public enum GATCHA_STATE
    {
        READY,          // 준비
        OPEN_CARD_PACK,	// 카드 팩 오픈
        DRAW_CARD,		// 카드 한장 뽑기
        DRAW_CARD_EVENT,// 카드 뽑기 연출
        NEW_CARD_EVNET,	// 새로운 카드 나올떄 연출
        GATCHA_END,		// 모든 카드 뽑기 종료

    }
    /// <summary>
    /// Only DRAW_CARD and GATCHA_END let a tap do anything in _OnSelectCard; every other state
    /// ignores taps.
    /// </summary>
    GATCHA_STATE m_curState;

    public enum GATCHA_GRADE
    {
        SILVER,
        GOLD,
        RAINBOW,
        NUM,
    }

    /// <summary>
    /// Total entry stagger set by UpdateUI: 0.05s per laid-out card, so 7 cards give 0.35s.
    /// CT_ShowCardList waits this long before allowing draws.
    /// </summary>
    float m_maxDuration = 0f;

    /// <summary>
    /// isPause is raised while a draw plays and lowered when it ends. isAllSkip makes later draws
    /// skip the new-card showcase. StartSkip is the skip-all request, which takes effect when the
    /// current draw finishes.
    /// </summary>
    public bool isPause;
    public bool isAllSkip;
    public bool StartSkip;
    /// <summary>
    /// Set by the skip button during a new card's fade-in and read by CT_DrawCard to choose the
    /// short or full showcase.
    /// </summary>
    private bool m_isSkip;
    /// <summary>
    /// Card parent's local position taken in Awake, restored by each UpdateUI.
    /// </summary>
    private Vector3 m_cardsPos;

    protected override void Awake()
    {
        base.Awake();
        m_cardsPos = gatChaCardParent.transform.localPosition;
    }

    public override void UpdateUI()
    {
        base.UpdateUI();

        UINotificationCenter.Instance.PostNotification(NOTIFICATION.CHANGE_BACKGROUND, -1);

        NGUITools.SetActive(goSkipBtn, false);

        // Tracks the highest rarity by the enum's value, starting from NORMAL.
        RARITY maxRarity = RARITY.NORMAL;

        int index = 0;
        foreach (CardBase card in SelectorData.MyData.gatChaCards)
        {
            if (card.Rarity > maxRarity)
            {
                maxRarity = card.Rarity;
            }

            // The back sprite is set per slot right before the card info, so the slot index and
            // the card order stay in step.
            if (card._cardType == CARD_TYPE.RULIGU || card._cardType == CARD_TYPE.ARTS)
            {
                cardBacks[index].spriteName = "Gacha_card_white";
            }
            else
            {
                cardBacks[index].spriteName= "Gacha_card_black";
            }

            cardObjs[index++].SetCardInfo(card);
        }

        // IGNITION packs keep SILVER and so always use texBgs[0]. Other packs go by maxRarity; for
        // example NORMAL, RARE and UNIQUE cards give UNIQUE, then RAINBOW, then texBgs[2].
        GATCHA_GRADE gradeType = GATCHA_GRADE.SILVER;
        if (SelectorData.MyData.gatChaType == GATCHA_TYPE.IGNITION)
        {
            cardpackTexture.atlas = cpAtlas;
            cardpackTexture_Add.atlas = cpAtlas_Add;
            cardpackTexture.spriteName = "atlas_cardpack_FX_2";
            cardpackTexture_Add.spriteName = "cardpack_FX_02";
            cardPackSprites[0].spriteName = "Gacha_package022";
            cardPackSprites[1].spriteName = "Gacha_package021";
            cardPackSprites[2].spriteName = "Gacha_package022";
            cardPackSprites[3].spriteName = "Gacha_package021";
        }
        else
        {
            switch (maxRarity)
            {
                case RARITY.NORMAL:
                    gradeType = GATCHA_GRADE.SILVER;
                    break;
                case RARITY.RARE:
                    gradeType = GATCHA_GRADE.GOLD;
                    break;
                case RARITY.UNIQUE:
                case RARITY.LEGEND:
                    gradeType = GATCHA_GRADE.RAINBOW;
                    break;
            }
            cardPackSprites[0].spriteName = "Gacha_package012";
            cardPackSprites[1].spriteName = "Gacha_package011";
            cardPackSprites[2].spriteName = "Gacha_package012";
            cardPackSprites[3].spriteName = "Gacha_package011";
        }

        bgTexture.mainTexture = texBgs[(int)gradeType];

        float startTime = 0f; // 애니메이션 시작 시간
        float timeGap = 0.05f; // 카드간 애니메이션 시간 차이
        // startOffset is subtracted, so each card starts 1000 units above its end position before
        // its showing tween runs.
        Vector3 startOffset = new Vector3(0, -1000, 0);
        Vector3 endPos = Vector3.zero;

        int cardCount = SelectorData.MyData.gatChaCards.Count;

        // Positions, scale and timing are set only for counts of 1, 3 and 7.
        switch (cardCount)
        {
            case 1: // 1개
                cardObjs[0].SetScale(new Vector3(scale[0], scale[0], 1f));
                cardObjs[0].transform.localPosition = startPos[0].localPosition - startOffset;

                cardObjs[0].SetShowingTweenValue(startTime, startOffset, startPos[0].localPosition, 0.5f);
                cardObjs[0].SetWaitTime(1.4f);

                startTime += timeGap;

                break;
            case 3: // 3개
                for (int i = 0; i < 3; ++i)
                {
                    cardObjs[i].SetScale(new Vector3(scale[1], scale[1], 1f));
                    endPos = startPos[1].localPosition + new Vector3(gap[1] * i, 0f, 0f);
                    cardObjs[i].transform.localPosition = endPos - startOffset;

                    cardObjs[i].SetShowingTweenValue(startTime, startOffset, endPos, 0.5f);
                    // Wait times for three cards come out as 1.4, 2.8 and 4.2.
                    cardObjs[i].SetWaitTime(1.4f * (i + 1));
                    startTime += timeGap;
                }
                break;
            // Wait times here are 7.0, 8.4 and 9.8 for cards 0 to 2, and 1.4, 2.8, 4.2 and 5.6 for
            // cards 3 to 6, so cards 3 to 6 get the earlier slots.
            case 7: // 7개
                for (int i = 0; i < 3; ++i)
                {
                    cardObjs[i].SetScale(new Vector3(scale[3], scale[3], 1f));
                    endPos = startPos[3].localPosition + new Vector3(gap[3] * i, 0f, 0f);
                    cardObjs[i].transform.localPosition = endPos - startOffset;

                    cardObjs[i].SetShowingTweenValue(startTime, startOffset, endPos, 0.5f);
                    cardObjs[i].SetWaitTime(1.4f * (i + 5));
                    startTime += timeGap;
                }
                for (int i = 3; i < 7; ++i)
                {
                    cardObjs[i].SetScale(new Vector3(scale[2], scale[2], 1f));
                    // The offset i - 3 starts this row at startPos[2], at x offsets 0, gap, 2·gap
                    // and 3·gap.
                    endPos = startPos[2].localPosition + new Vector3(gap[2] * (i - 3), 0f, 0f);
                    cardObjs[i].transform.localPosition = endPos - startOffset;

                    cardObjs[i].SetShowingTweenValue(startTime, startOffset, endPos, 0.5f);
                    cardObjs[i].SetWaitTime(1.4f * (i - 2));
                    startTime += timeGap;

                }
                break;
        }

        m_maxDuration = startTime;

        // Slots past the card count are hidden, so a smaller pack after a larger one shows no
        // leftover cards.
        for (int cardIndex = 0; cardIndex < SelectorData.MyData.gatChaCards.Count; ++cardIndex)
        {
            NGUITools.SetActive(cardObjs[cardIndex].gameObject, true);
            NGUITools.SetActive(cardBacks[cardIndex].gameObject, true);
        }

        for (int cardIndex = SelectorData.MyData.gatChaCards.Count; cardIndex < cardObjs.Length; ++cardIndex)
        {
            NGUITools.SetActive(cardObjs[cardIndex].gameObject, false);
            NGUITools.SetActive(cardBacks[cardIndex].gameObject, false);
        }

        // Stays hidden until CT_ShowCardList activates it once the pack has opened.
        NGUITools.SetActive(gatChaCardParent, false);
        // A 7-card pack's end moved the cards up (cardBottomUp); each pack starts where the first did.
        gatChaCardParent.transform.localPosition = m_cardsPos;
        NGUITools.SetActive(newCardResult.gameObject, false);
        NGUITools.SetActive(goOkBtn, false);
        // The last pack's skip-all, opened pack and finger hint do not carry over.
        StartSkip = isAllSkip = false;
        NGUITools.SetActive(cardTweenFirst, true);
        NGUITools.SetActive(helperTweenPlayer.gameObject, true);

        // READY ignores taps until _OnOpen runs.
        m_curState = GATCHA_STATE.READY;

        AudioController.PlayMusic("bgm_003");

        UINotificationCenter.Instance.PostNotification(NOTIFICATION.LOCK_ESCAPE, true); //BackKey 막기
    }

    public override void DisableUI()
    {
        // Leaving the screen empties the drawn list, so the next UpdateUI sees only cards added
        // after this.
        SelectorData.MyData.gatChaCards.Clear();

        // The music picked depends on whether the tutorial is still running.
        if (TutorialMng.IsProgressing)
        {
            AudioController.PlayMusic("bgm_005");
        }
        else
        {
            AudioController.PlayMusic("bgm_002");
        }
    }

    void _OnOpen()
    {
        // OPEN_CARD_PACK keeps taps ignored for the whole pack animation.
        m_curState = GATCHA_STATE.OPEN_CARD_PACK;

        StartCoroutine(CT_OpenEffect());
    }

    IEnumerator CT_OpenEffect()
    {
        // Hides the hint and, on the first open, swaps cardTweenFirst for cardTweenPlayer.
        NGUITools.SetActive(helperTweenPlayer.gameObject, false);
        // Active CardTween
        if (!cardTweenPlayer.gameObject.activeSelf)
        {
            cardTweenFirst.gameObject.SetActive(false);
            cardTweenPlayer.gameObject.SetActive(true);
        }

        // With 7 cards, SE_031 plays 7 times 0.1s apart, so the fade-in starts about 1.76s after
        // opening (0.6 + 0.46 + 0.7).
        yield return new WaitForSeconds(0.6F);		// 카드팩 딱 실행
        AudioController.Play("SE_030");
        yield return new WaitForSeconds(0.46f);

        for (int i = 0; i < SelectorData.MyData.gatChaCards.Count; ++i)
        {
            AudioController.Play("SE_031");
            yield return new WaitForSeconds(0.1F);	// 카드 슉 
        }

        NGUITools.SetActive(screenFader.gameObject, true);		// 페이드 인 
        screenFader.Play(10201, true);

        // The pack is switched off only once the fade-in has covered the screen.
        yield return new WaitForSeconds(screenFader.GetDuration(10201));    // 페이드 인이 끝나면 카드팩을 끈다

        NGUITools.SetActive(cardTweenPlayer.gameObject, false);

        yield return new WaitForSeconds(0.3F);

        screenFader.Play(10202, true);					// 페이드 아웃 
        float delay = screenFader.GetDuration(10202);

        // The cards start to appear halfway through the fade-out; this coroutine does not wait for
        // them.
        StartCoroutine(CT_ShowCardList(delay * 0.5f));

        yield return new WaitForSeconds(delay);


        NGUITools.SetActive(screenFader.gameObject, false);
    }


    /// <summary>
    /// Used after the pack opens and again after each new-card showcase: it shows the parent,
    /// replays 30101 on every card, waits m_maxDuration, then sets DRAW_CARD.
    /// </summary>
    IEnumerator CT_ShowCardList(float delay)
    {
        yield return new WaitForSeconds(delay);

        NGUITools.SetActive(gatChaCardParent, true);

        // 카드 등용문
        for (int cardIndex = 0; cardIndex < SelectorData.MyData.gatChaCards.Count; ++cardIndex)
        {
            cardObjs[cardIndex].Play(30101);
        }

        yield return new WaitForSeconds(m_maxDuration);

        m_curState = GATCHA_STATE.DRAW_CARD;
    }

    void _OnSelectCard(object obj)
    {
        // obj carries the card's DB index as text; long.Parse throws on any other text.
        long dbIdx = long.Parse(obj.ToString());

        CardBase card = SelectorData.MyData.GetCard(dbIdx);

        // Array.Find returns the first slot, searching all seven, whose DBIdx matches.
        GatChaCard gatChaCard = System.Array.Find(cardObjs, rhs => rhs.DBIdx == dbIdx);

        // READY, OPEN_CARD_PACK, DRAW_CARD_EVENT and NEW_CARD_EVNET leave the tap unhandled.
        switch (m_curState)
        {
            case GATCHA_STATE.DRAW_CARD:
                if (!gatChaCard.isDraw)
                {
                    StartCoroutine(CT_DrawCard(gatChaCard));
                }
                else
                {
                    UIPopupCardDetail popupUI = UIManager.Instance.GetPopupUI<UIPopupCardDetail>();
                    popupUI.OpenUI();
                    popupUI.SetInfo(card);
                }
                break;
            case GATCHA_STATE.GATCHA_END:
                UIPopupCardDetail popupUI2 = UIManager.Instance.GetPopupUI<UIPopupCardDetail>();
                popupUI2.OpenUI();
                popupUI2.SetInfo(card);
                break;
        }
    }

    /// <summary>
    /// Flips one card and, if it is not yet in the collection, plays the new-card showcase. Turning
    /// the collider off and entering DRAW_CARD_EVENT block taps until it ends. It finishes by
    /// marking the card drawn and setting DRAW_CARD, or GATCHA_END once all cards are flipped.
    /// </summary>
    IEnumerator CT_DrawCard(GatChaCard card)
    {
        card.collider.enabled = false;
        isPause = true;
        card.Play(30102);
        m_curState = GATCHA_STATE.DRAW_CARD_EVENT; // 처리중
        CardBase cardBase = SelectorData.MyData.GetCard(card.DBIdx);

        AudioController.Play("SE_083");
        // WaitForSeconds uses scaled time, so at 5x time scale this wait lasts a fifth as long.
        yield return new WaitForSeconds(card.tweenPlayer.GetDuration(30102));

        if (!isAllSkip)
        {
            // Only a card missing from the collection gets the showcase; an owned card just lowers
            // isPause.
            if (!SelectorData.MyData.HasedCard(card.Idx))
            {
                m_isSkip = false;

                NGUITools.SetActive(goSkipBtn, true);

                SelectorData.MyData.AddCardCollection(card.Idx); // 만약에 가지고 있지 x
                m_curState = GATCHA_STATE.NEW_CARD_EVNET;

                NGUITools.SetActive(screenFader.gameObject, true);
                // Depth 4 keeps the card drawn above the fader during the fade-in; the depth is
                // restored once the screen is covered.
                card.SetPanelDepth(4);
                card.Play(30103);
                screenFader.Play(10201, true);

                yield return new WaitForSeconds(screenFader.GetDuration(10201));

                card.ReStorePanelDepth();
                NGUITools.SetActive(gatChaCardParent, false);

                yield return new WaitForSeconds(0.1f);

                NGUITools.SetActive(goSkipBtn, false);

                // m_isSkip is read 0.1s after the fade-in ends. A skip tapped before then shows
                // the result panel ahead of the fade-out and plays CT_SkipShowEffect; otherwise
                // the panel appears after the fade-out with CT_ShowEffect.
                if(m_isSkip)
                {
                    NGUITools.SetActive(newCardResult.gameObject, true);
                    newCardResult.SetCardInfo(SelectorData.MyData.GetCard(card.DBIdx));

                    newCardResult.Show();
                }

                screenFader.Play(10202, true);

                yield return new WaitForSeconds(screenFader.GetDuration(10202));

                NGUITools.SetActive(screenFader.gameObject, false);

                if(m_isSkip)
                {
                    yield return StartCoroutine(newCardResult.CT_SkipShowEffect());
                }
                else
                {
                    NGUITools.SetActive(newCardResult.gameObject, true);
                    newCardResult.SetCardInfo(SelectorData.MyData.GetCard(card.DBIdx));
                    yield return StartCoroutine(newCardResult.CT_ShowEffect());
                }

                NGUITools.SetActive(newCardResult.gameObject, false);
                // However the showcase ended (played out, skipped or tapped), the auto-open goes
                // on at normal speed.
                _UnSkip();
                card.isNew = false;
                // The parent was hidden during the showcase, so the card list is brought back and
                // the state returns to DRAW_CARD after m_maxDuration.
                yield return StartCoroutine(CT_ShowCardList(0));
            }
            else
            {
                isPause = false;
            }
        }
        else
        {
            // Skip-all plays no showcase, but a card not owned yet is still recorded as owned.
            SelectorData.MyData.AddCardCollection(card.Idx);
            isPause = false;
        }

        card.collider.enabled = true;
        card.isDraw = true;

        // A skip-all request takes effect only here, after the current draw: time runs at 5x and
        // later draws skip the showcase.
        if (StartSkip)
        {
            Time.timeScale = 5f;
            isAllSkip = true;
        }

        // In a seven-card pack the cardBottomUp tween 30201 plays once every card is flipped;
        // UpdateUI moves the parent back for the next pack.
        if (IsAllCardDrawed())
        {
            if(SelectorData.MyData.gatChaCards.Count == 7)
            {
                cardBottomUp.Play(30201, true);
            }

            // 모두 다 뽑은 다음
            NGUITools.SetActive(goOkBtn, true);
            // Time scale returns to 1 before the 0.2s wait, so the end state arrives at normal
            // speed.
            Time.timeScale = 1f;
            yield return new WaitForSeconds(0.2f);

            m_curState = GATCHA_STATE.GATCHA_END;
        }
        else
        {
            m_curState = GATCHA_STATE.DRAW_CARD;
        }
    }

    /// <summary>
    /// Checks only the first gatChaCards.Count slots; with an empty list it returns true.
    /// </summary>
    public bool IsAllCardDrawed()
    {
        for (int i = 0; i < SelectorData.MyData.gatChaCards.Count; ++i)
        {
            if (!cardObjs[i].isDraw)
            {
                return false;
            }
        }

        return true;
    }

    public void OnOk()
    {
        UINotificationCenter.Instance.PostNotification(NOTIFICATION.LOCK_ESCAPE, false); //BackKey 막기풀기
        
        // During the tutorial the conversation scene follows; otherwise the screen goes back.
        if(TutorialMng.IsProgressing)
        {
            TutorialMng.StartTutorial(TUTORIAL_TYPE.CONVERSATION_SCENE,"Tutorial_E");
        }
        else
        {
            UINotificationCenter.Instance.PostNotification(NOTIFICATION.BACK);
        }
    }

    /// <summary>
    /// Has an effect only while CT_DrawCard is in a new card's fade-in, the window in which the
    /// skip button is shown.
    /// </summary>
    void _OnSkip() // 버튼
    {
        m_isSkip = true;
        NGUITools.SetActive(goSkipBtn, false);

    }

    /// <summary>
    /// StartSkip is not cleared here; UpdateUI clears it for the next pack.
    /// </summary>
    public void _OnAllSkip() //버튼 리스너
    {
        if (!StartSkip)
        {
            StartSkip = true;
        }
    }

    /// <summary>
    /// CT_DrawCard calls this after a showcase; if StartSkip is set, the draw's end sets 5x again.
    /// </summary>
    public void _UnSkip()
    {
        Time.timeScale = 1F;
        isPause = false;
    }

}
