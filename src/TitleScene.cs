using UnityEngine;
using System;

/// <summary>
/// The Title scene's script: patches the bundles, then loads the account and the tables and goes
/// on to the lobby.
/// The first patch list (the bundles the start needs, the tables among them) is downloaded here;
/// the full bundle list is only loaded and checked against the patch log, so that ResourceMng can
/// fetch the other bundles when they are asked for.
/// </summary>
public class TitleScene : MonoBehaviour
{
    /// <summary>
    /// The step a retry after a failed download or account request starts again from.
    /// </summary>
    private enum STEP
    {
        FIRST_PATCH,
        BUNDLE_INFO,
        USER_INFO,
    }

    private STEP m_step = STEP.FIRST_PATCH;

    private AssetBundleManager m_abm;

    void Start()
    {
        AssetBundleManager abm = AssetBundleManager.Instance;
        m_abm = abm;

        abm.OnDownloadFirstPatchFileError += _OnDownloadError;
        abm.OnDownloadFirstPatchABError += _OnDownloadError;
        abm.OnDownloadBundleInfoFileError += _OnDownloadError;
        abm.OnFirstPatchListProgress += _OnFirstPatchProgress;
        abm.OnDownloadFirstPatchABCompleted += _OnFirstPatchCompleted;
        abm.OnDownloadBundleInfoFileCompleted += _OnBundleInfoFileCompleted;

        ResourceMng.InPatch = true;

        _StartStep(STEP.FIRST_PATCH);
    }

    void OnDestroy()
    {
        // The manager outlives the scene, so the handlers are taken off again.
        AssetBundleManager abm = m_abm;
        if (abm == null)
        {
            return;
        }

        abm.OnDownloadFirstPatchFileError -= _OnDownloadError;
        abm.OnDownloadFirstPatchABError -= _OnDownloadError;
        abm.OnDownloadBundleInfoFileError -= _OnDownloadError;
        abm.OnFirstPatchListProgress -= _OnFirstPatchProgress;
        abm.OnDownloadFirstPatchABCompleted -= _OnFirstPatchCompleted;
        abm.OnDownloadBundleInfoFileCompleted -= _OnBundleInfoFileCompleted;
    }

    private void _StartStep(STEP step)
    {
        m_step = step;

        if (step == STEP.FIRST_PATCH)
        {
            // Downloads the list and then every bundle that is new or changed since the patch log.
            AssetBundleManager.Instance.StartDownloadFirstPatchFile(true);
        }
        else if (step == STEP.BUNDLE_INFO)
        {
            // Loads the full list and checks it against the patch log: bundles gone from the list
            // are deleted, the others are fetched on demand.
            AssetBundleManager.Instance.StartDownloadBundleInfoFile();
        }
        else
        {
            NetManager.Instance.Send(eReq.GetUserInfo, _OnUserInfo);
        }
    }

    private void _OnFirstPatchProgress(int done)
    {
        Debug.Log(string.Format("Title: first patch {0}/{1}", done, AssetBundleManager.Instance.TotalFirstPatch));
    }

    private void _OnFirstPatchCompleted()
    {
        _StartStep(STEP.BUNDLE_INFO);
    }

    private void _OnBundleInfoFileCompleted(int total)
    {
        ResourceMng.InPatch = false;

        _StartStep(STEP.USER_INFO);
    }

    private void _OnUserInfo(int result)
    {
        // A failed request gets the download error's box, whose OK asks again.
        if (result != 0)
        {
            Debug.LogError("Title: GetUserInfo failed - " + result);
            _OnDownloadError();
            return;
        }

        SelectorDB.Instance.LoadTable(_OnTableLoaded);
    }

    private void _OnTableLoaded()
    {
        UIUtil.GoLobbyScene();
    }

    /// <summary>
    /// A failed download stops the patch. With a message box at hand the player is told and OK
    /// tries the step again; otherwise the error is logged and the scene stays.
    /// </summary>
    private void _OnDownloadError()
    {
        Debug.LogError("Title: download failed at " + m_step);

        if (UIManager.Instance != null)
        {
            UIManager.Instance.Message("錯誤", "網路連線狀況不穩定。", MSG_BOX_TYPE.OK, _OnRetry);
        }
    }

    private void _OnRetry(MSG_BOX_RETURN ret)
    {
        _StartStep(m_step);
    }
}
