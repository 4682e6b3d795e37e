/*
 * Abstract base for a screen made of switchable sub-screens. Awake can clear UIManager's history,
 * and UpdateUI posts the title and property-bar settings as notifications. ChangeSubScene checks
 * the index and starts a coroutine that locks UIButtonClick. If a sub-screen is open, the
 * coroutine fades out, waits for it to close and hides the main menu. It then fades in, opens the
 * new sub-screen and unlocks, and it posts FIRSTIN_EVENT both when closing and when changing.
 */
using UnityEngine;
using System.Collections;

public abstract class UIScene : UIBase
{
    [SerializeField]
    protected UIBase[] m_subScenes;
    [SerializeField]
    protected bool m_historyClear;
    [SerializeField]
    protected bool m_NeedLoadBanner;

    [SerializeField]
    protected SYSTEM_STRING m_titleString = SYSTEM_STRING.UNKNOWN;

    [SerializeField]
    protected UIProperty.MODE m_showProperty = UIProperty.MODE.OFF;

    [SerializeField]
    protected eReq m_eventPacket = eReq.None;
    
    /// <summary>
    /// -1 means no sub-screen has been opened yet, so the first change skips the close and
    /// fade-out.
    /// </summary>
    protected int m_curScene = -1;

    public bool HasSubScene
    {
        get { return m_subScenes.Length > 0; }
    }

    public bool IsNeedLoadBanner
    {
        get { return m_NeedLoadBanner; }
    }

    public eReq EventPacket
    {
        get { return m_eventPacket; }
    }

    protected override void Awake()
    {
        base.Awake();
        if (m_historyClear)
            UIManager.Instance.ClearHistory();
    }

    public override void UpdateUI()
    {
        // With UNKNOWN the title notification is still posted, carrying false.
        bool isDisplayTitle = (m_titleString != SYSTEM_STRING.UNKNOWN);
        UINotificationCenter.Instance.PostNotification(NOTIFICATION.SHOW_TITLE, isDisplayTitle, m_titleString, true); 
        UINotificationCenter.Instance.PostNotification(NOTIFICATION.SHOW_PROPERTY, m_showProperty);        
    }

    public bool ChangeSubScene(int subSceneID)
    {
        // An out-of-range ID changes nothing and starts no coroutine.
        if (subSceneID < 0 || subSceneID >= m_subScenes.Length)
            return false;

        StartCoroutine(ChangeScene(subSceneID));
        return true;
    }

    IEnumerator ChangeScene(int subSceneID)
    {
        // The static lock stays set for the whole transition, including the wait for the close.
        UIButtonClick.s_locked = true;
        if (m_curScene != -1)
        {
            //  강제로 막았던 팝업 이벤트 오픈
            UINotificationCenter.Instance.PostNotification(NOTIFICATION.FIRSTIN_EVENT, UIPopUpFirstInScript.WAIT_EVENT.SCENE_CLOSE);

            UIManager.Instance.StartFade(Color.black, false, UIManager.FADE_OUT_TIME);
            yield return StartCoroutine(m_subScenes[m_curScene].CR_CloseUI());
            UINotificationCenter.Instance.PostNotification(NOTIFICATION.SHOW_MAINMENU, false);
        }
        UIManager.Instance.StartFade(Color.black, true, UIManager.FADE_IN_TIME);
        // Opening does not wait for the fade-in, which runs alongside it.
        m_subScenes[subSceneID].OpenUI();
        m_curScene = subSceneID;

        //  강제로 막았던 팝업 이벤트 오픈
        UINotificationCenter.Instance.PostNotification(NOTIFICATION.FIRSTIN_EVENT, UIPopUpFirstInScript.WAIT_EVENT.SCENE_CHANGE);
        UIButtonClick.s_locked = false;
    }
}
