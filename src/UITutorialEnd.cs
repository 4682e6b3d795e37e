/*
 * Tutorial end scene that loads a game start prefab, wires its start button to post GAME_START
 * with a click sound, and releases the prefab when the UI is disabled.
 */
using System.Collections;
using UnityEngine;

public class UITutorialEnd : UIScene
{
    GameStart m_gameStart;
     int m_instanceID = -1;
     
     public override IEnumerator CR_LoadRes()
     {
          UINotificationCenter.Instance.PostNotification(NOTIFICATION.SHOW_LOADING, true);

         // Loading finishes in _ResLoadEnd, possibly after this coroutine has returned. The
         // instance id is kept for the release in DisableUI.
         m_instanceID = ResourceMng.Load<GameStart>("prefab_etc", "gamestart",
             _ResLoadEnd);
         yield return null;
     }

     void _ResLoadEnd(Object obj)
     {
         m_gameStart = obj as GameStart;

         m_gameStart.transform.parent = transform;
         m_gameStart.transform.localScale = Vector3.one;

         UIButtonClick comp = m_gameStart.goStartButton.AddComponent<UIButtonClick>();
         comp.m_EventName = NOTIFICATION.GAME_START;

         UIButtonSound snd = m_gameStart.goStartButton.AddComponent<UIButtonSound>();
         snd.sfxName = "SE_001";

          // The loading indicator shown in CR_LoadRes is hidden only here, after the button has
          // been set up.
          UINotificationCenter.Instance.PostNotification(NOTIFICATION.SHOW_LOADING, false);
     }

    public override void UpdateUI()
    {
        base.UpdateUI();
    }

    public override void DisableUI()
    {
        // The null check skips the release when loading never finished or when DisableUI has
        // already run.
        if (m_gameStart != null)
        {
            ResourceMng.SafeRelease("prefab_etc", "gamestart", m_instanceID, m_gameStart);
            m_gameStart = null;
        }
    }

    void _OnGameStart()
    {
        TutorialMng.CreateAccountNGameStart();
    }

}
