/*
 * Base class for UI screens that are shown and hidden with grouped tween animations. Awake caches
 * the UITweener components under the object, and OpenUI, CR_CloseUI and AniTime select from that
 * cache by tweenGroup. Opening activates the object, refreshes it through UpdateUI and plays group
 * OPEN_ANIGRP_IDX. Closing plays group CLOSE_ANIGRP_IDX, waits, then calls DisableUI and
 * deactivates the object.
 */
using System.Collections;
using UnityEngine;

public abstract class UIBase : Master
{
    public const int OPEN_ANIGRP_IDX = 10001;
    public const float CLOSE_FADE_TIME = 0.5f;
    public const int CLOSE_ANIGRP_IDX = 10002;

    UITweener[] m_tweens;

    public abstract void UpdateUI();

    public virtual void DisableUI()
    {
    }

    protected virtual void Awake()
    {
        // The true argument includes inactive children, so tweens on objects that are hidden at
        // Awake are still found later.
        m_tweens = gameObject.GetComponentsInChildren<UITweener>(true);
    }

    public virtual void OpenUI()
    {
        gameObject.SetActive(true);

        UpdateUI();

        PlayTween(OPEN_ANIGRP_IDX, true);
    }

    public virtual IEnumerator CR_LoadRes()
    {
        yield return null;
    }

    public void CloseUI()
    {
        StartCoroutine(CR_CloseUI());
    }

    /// <summary>
    /// Plays the close tweens (CLOSE_ANIGRP_IDX) and waits CLOSE_FADE_TIME before disabling,
    /// giving them 0.5 seconds to play.
    /// </summary>
    public virtual IEnumerator CR_CloseUI()
    {
        PlayTween(CLOSE_ANIGRP_IDX, true);
        yield return new WaitForSeconds(CLOSE_FADE_TIME);

        DisableUI();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns the longest duration plus delay in the group. For example, tweens of 0.3+0.1 and
    /// 0.5+0 give 0.5. Tweens in other groups are disabled as a side effect.
    /// </summary>
    public float AniTime(int grpIdx)
    {
        float r = 0f;
        if (m_tweens == null)
        {
            return 0f;
        }

        foreach (UITweener tween in m_tweens)
        {
            if (tween.tweenGroup == grpIdx)
            {
                float tempTime = tween.duration + tween.delay;
                if (tempTime > r)
                {
                    r = tempTime;
                }
            }
            else
            {
                tween.enabled = false;
            }
        }

        return r;
    }

    public void PlayTween(int grpIdx, bool forward = true)
    {
        if (m_tweens == null)
        {
            return;
        }

        foreach (UITweener tween in m_tweens)
        {
            if (tween.tweenGroup == grpIdx)
            {
                tween.ResetToBeginning();
                tween.Play(forward);
            }
        }
    }

    /// <summary>
    /// Puts chr before each character, so ("12", "n") gives "n1n2". An empty point gives an empty
    /// string.
    /// </summary>
    public static string GetImageString(string point, string chr)
    {
        string res = string.Empty;
        for (int i = 0; i < point.Length; i++)
        {
            res += chr + point[i];
        }

        return res;
    }

}
