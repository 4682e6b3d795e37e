/*
 * Runs a scripted tutorial dialogue from a FirstInDialogue sheet, one row at a time. StartFirstIn
 * loads the sheet, locks drag scrolling and opens the popup, and Update then runs Process whenever
 * m_next is set. Process parses the row's command into FI_EVENT_TYPE and its nextevent into
 * WAIT_EVENT, then performs the command. The wait event decides what sets m_next again: a tap
 * through _OnTab, a matching _OnEvent, a character effect's callback, or an immediate advance. END
 * or CLOSE clears the shared started flag, unlocks dragging and closes the popup.
 */
using UnityEngine;
using System;

public class UIPopUpFirstInScript : UIPopUp
{
    public enum BLINDER_TYPE
    {
        RECT,
        ALL,
        HIDE
    }

    public enum WAIT_EVENT
    {
        NONE = 0,
        IMMEDIATELY,
        TYPE_END,
        CALL_BACK,
        SELECT_CHAPTER,
        SELECT_EPISODE,
        SELECT_DIFF,
        SELECT_DECK,
        SELECT_CARD,
        SELECT_STRENGTHEN,
        SELECT_EVOLUTION,
        SELECT_REBIRTH,
        SELECT_SKILL,
        CLOSE_DETAIL,
        EVOLUTION,
        REBIRTH,
        STRENGTHEN,
        SCENE_CLOSE,
        SELECT_TAB,
        MSG_OK,
        FILL_ENA,
        DECK_CHANGE,
        GACHA,
        SCENE_CHANGE,
    }

    public enum FI_EVENT_TYPE
    {
        CHARA_IN,
        CHARA_OUT,
        CHARA_HIGHLIGHT,
        TEXT_BOTTOM,
        TEXT_TOP,
        TEXT_HIDE,
        ARROW_SHOW,
        ARROW_HIDE,
        BLINDER,
        SCENE_CHANGE,
        WAIT,
        REMOVE_CARD,
        CLOSE,
        END,
    }

    public enum SCRIPT_PIVOT
    {
        TOP = 0,
        BOTTOM
    }

    public enum CHAR_POS
    {
        LEFT,
        RIGHT
    }


    public ChrImageCtrl[] chrCtrls;

    public Transform scriptPivot;
    public Transform[] pivots;
    public UILabel labelName;
    public UILabel labelScript;

    public TypewriterEffect twScriipt;

    public UIRectBlinder blinder;
    public Collider scriptEvent;
    public GameObject helper;

    public Transform transArrow;

    FirstInDialogue_Data_Sheet m_curSheet;
    bool m_next;
    bool m_IsTypeWriting;

    int m_dialogIdx = -1;
    WAIT_EVENT m_curWaitEvent;

    /// <summary>
    /// This field is static, so every instance shares the started state, and IsProcessing reports
    /// it.
    /// </summary>
    static bool m_isStarted = false;
    public bool IsProcessing { get { return m_isStarted; } }
    protected override void Awake()
    {
        base.Awake();

        // EventDelegate binds by method name, so renaming _OnTextOutEnd breaks this callback
        // without a compile error.
        twScriipt.onFinished.Add(new EventDelegate(this, "_OnTextOutEnd"));
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
    }

    /// <summary>
    /// startIdx lets the script begin at any row. It is not range-checked here, and an index past
    /// the end makes Process do nothing.
    /// </summary>
    public void StartFirstIn(string sheetName, int startIdx = 0)
    {
        m_curSheet = SelectorDB.Instance.GetSheet<FirstInDialogue_Data_Sheet>(sheetName);
        m_dialogIdx = startIdx;

        m_isStarted = true;

        UIDragScrollView.s_dragLock = true;
        _Init();

        OpenUI();
    }

    void _Init()
    {
        twScriipt.Finish();

        labelName.text = string.Empty;
        labelScript.text = string.Empty;
         

        // Setting m_next makes the next Update run the row at m_dialogIdx.
        m_next = true;
        m_IsTypeWriting = false;

        foreach (ChrImageCtrl ctrl in chrCtrls)
        {
            ctrl.SetTexture(null);
        }
    }

    void Update()
    {
        // Clearing the flag before Process keeps a row from running twice. Process or a later
        // callback sets the flag again to move on.
        if (m_next)
        {
            m_next = false;
            Process();
        }
    }
    /// <summary>
    /// Advances the index at once but leaves running the row to Update, unless IMMEDIATELY calls
    /// Update directly.
    /// </summary>
    void _OnNext()
    {
        m_next = true;
        ++m_dialogIdx;
    }

    void Process()
    {
        // Every row turns the tap collider off, and only a row that waits for TYPE_END turns it
        // back on.
        scriptEvent.enabled = false;
        if (m_curSheet == null) { return; }
        // Past the last row this returns with m_next still false, so no further rows run.
        if (m_dialogIdx >= m_curSheet.list.Count) { return; }

        FirstInDialogue_Data_Param info = m_curSheet.list[m_dialogIdx];

        // Command and nextevent are upper-cased before parsing, so the sheet's letter case does
        // not matter. An unknown name makes Enum.Parse throw.
        FI_EVENT_TYPE type = (FI_EVENT_TYPE)System.Enum.Parse(typeof(FI_EVENT_TYPE), info.command.ToUpper());
        m_curWaitEvent = (WAIT_EVENT)System.Enum.Parse(typeof(WAIT_EVENT), info.nextevent.ToUpper());

        switch (type)
        {
            case FI_EVENT_TYPE.CHARA_IN:
                {
                    // parameter_tw is parsed without upper-casing, so it must match LEFT or RIGHT
                    // exactly. Its value indexes chrCtrls, with 0 for left and 1 for right. The
                    // effect's completion callback advances to the next row.
                    CHAR_POS chrDirection = (CHAR_POS)System.Enum.Parse(typeof(CHAR_POS), info.parameter_tw);
                    chrCtrls[(int)chrDirection].SetTexture(info.parameter2_tw);
                    chrCtrls[(int)chrDirection].PlayEffect(CHAR_FX_TYPE.FADE_IN, true, _OnNext);
                }
                break;

            case FI_EVENT_TYPE.CHARA_HIGHLIGHT:
                {
                    CHAR_POS chrDirection = (CHAR_POS)System.Enum.Parse(typeof(CHAR_POS), info.parameter_tw);
                    chrCtrls[(int)chrDirection].PlayEffect(CHAR_FX_TYPE.HIGHLIGHT, true, _OnNext);

                    chrCtrls[(int)chrDirection].GetComponent<UIPanel>().depth = 39;
                }
                break;

            case FI_EVENT_TYPE.CHARA_OUT:
                {
                    CHAR_POS chrDirection = (CHAR_POS)System.Enum.Parse(typeof(CHAR_POS), info.parameter_tw);
                    chrCtrls[(int)chrDirection].PlayEffect(CHAR_FX_TYPE.FADE_OUT, true, _OnNext);
                }
                break;

            case FI_EVENT_TYPE.TEXT_BOTTOM:
                {
                    NGUITools.SetActive(scriptPivot.gameObject, true);
                    scriptPivot.localPosition = pivots[(int)SCRIPT_PIVOT.BOTTOM].localPosition;
                    // parameter_tw is shown as the speaker name and parameter2_tw as the spoken
                    // line.
                    _OutPutString(info.parameter_tw, info.parameter2_tw);
                }
                break;

            case FI_EVENT_TYPE.TEXT_TOP:
                {

                    NGUITools.SetActive(scriptPivot.gameObject, true);
                    scriptPivot.localPosition = pivots[(int)SCRIPT_PIVOT.TOP].localPosition;
                    _OutPutString(info.parameter_tw, info.parameter2_tw);
                }
                break;

            case FI_EVENT_TYPE.TEXT_HIDE:
                {
                    NGUITools.SetActive(scriptPivot.gameObject, false);
                }
                break;

            case FI_EVENT_TYPE.ARROW_SHOW:
                {
                    // parameter_tw is a Z rotation in degrees, so "90" turns the arrow a quarter
                    // turn. parameter2_tw is the position string.
                    transArrow.localRotation = Quaternion.Euler(0f, 0f, float.Parse(info.parameter_tw));                    
                    transArrow.localPosition = UIUtil.StringToVector(info.parameter2_tw);
                    NGUITools.SetActive(transArrow.gameObject, true);
                }
                break;

            case FI_EVENT_TYPE.ARROW_HIDE:
                {
                    NGUITools.SetActive(transArrow.gameObject, false);
                }
                break;
            case FI_EVENT_TYPE.BLINDER:
                {
                    SetBlinder(info.parameter_tw, info.parameter2_tw);
                }
                break;
            case FI_EVENT_TYPE.END:
                {
                      
                    // END differs from CLOSE only by also notifying TutorialMng that the tutorial
                    // has ended.
                    TutorialMng.End();

                    m_isStarted = false;

                    UIDragScrollView.s_dragLock = false;
                    CloseUI();
                }
                break;

            case FI_EVENT_TYPE.SCENE_CHANGE:
                {
                    // The target scene comes from parameter2_tw, and parameter_tw is not used
                    // here.
                    UINotificationCenter.Instance.PostNotification(NOTIFICATION.GO_SCENE, info.parameter2_tw);
                }
                break;
            case FI_EVENT_TYPE.REMOVE_CARD:
                {
                    UIUtil.RemoveFirstInCard(info.parameter2_tw);
                }
                break;
            case FI_EVENT_TYPE.CLOSE:
                {
                    m_isStarted = false;

                    UIDragScrollView.s_dragLock = false;
                    CloseUI();
                }
                break;
        }

        // Wait events not handled here leave m_next false. The script then pauses until _OnEvent
        // receives the matching event or a character effect calls _OnNext.
        switch (m_curWaitEvent)
        {
            case WAIT_EVENT.TYPE_END:
                {
                    scriptEvent.enabled = true;
                }
                break;
            case WAIT_EVENT.NONE:
                {
                    _OnNext();
                }
                break;
            case WAIT_EVENT.IMMEDIATELY:
                {
                    _OnNext();
                    // Calling Update directly runs the next row in this same frame, and a chain of
                    // IMMEDIATELY rows runs recursively within one call.
                    Update();
                }
                break;
        }
    }
    /// <summary>
    /// A tap while text is still typing completes it. A tap after typing has ended hides the helper
    /// and advances.
    /// </summary>
    void _OnTab()
    {
        if (m_curWaitEvent == WAIT_EVENT.TYPE_END)
        {
            if (m_IsTypeWriting)
            {
                twScriipt.Finish();
            }
            else
            {
                NGUITools.SetActive(helper, false);
                _OnNext();
                scriptEvent.enabled = false;
            }
        }
    }


    /// <summary>
    /// Advances only if et is the event the current row waits for. Other events are ignored.
    /// </summary>
    void _OnEvent(WAIT_EVENT et)
    {
        if (m_curWaitEvent == et)
        {
            _OnNext();
        }
    }
    /// <summary>
    /// Shows the helper once the typewriter finishes, which marks that the next tap will advance.
    /// </summary>
    void _OnTextOutEnd()
    {
        m_IsTypeWriting = false;
        NGUITools.SetActive(helper, true);
    }
    void _OutPutString(string _name, string _script)
    {
        labelName.text = _name;
        labelScript.text = _script;
        // Restarting the typewriter makes the new text appear gradually. m_IsTypeWriting stays
        // true until onFinished fires.
        twScriipt.ResetToBeginning();
        m_IsTypeWriting = true;
    }

    /// <summary>
    /// Runs from CR_CloseUI after the close fade and clears the character images, so the next run
    /// starts blank.
    /// </summary>
    public override void DisableUI()
    {
        foreach (ChrImageCtrl ctrl in chrCtrls)
        {
            ctrl.SetTexture(null);
        }
    }
    
    void SetBlinder(params string[] args)
    {
       // args[0] is parsed case-sensitively and must be RECT, ALL or HIDE.
       BLINDER_TYPE btype = (BLINDER_TYPE)System.Enum.Parse(typeof(BLINDER_TYPE), args[0]);
       switch(btype)
       {
           case BLINDER_TYPE.RECT:
               {
                   // args[1] must hold four comma-separated integers, which are passed in order to
                   // Show. For example, "10,20,300,40" gives Show(10, 20, 300, 40). Fewer values
                   // or non-numeric values throw.
                   string[] points = args[1].Split(',');

                   blinder.Show(int.Parse(points[0]), int.Parse(points[1]), int.Parse(points[2]), int.Parse(points[3]));
               }
               break;
           case BLINDER_TYPE.ALL:
               {
                   blinder.Show();
               }
               break;

           case BLINDER_TYPE.HIDE:
               {
                   blinder.Hide();
               }
               break;
       }
    }
}
