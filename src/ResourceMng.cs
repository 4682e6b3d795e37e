/*
 * Loads asset bundles from persistent storage on demand, caches them as BundleContainer entries,
 * and hands out instances or main assets through callbacks. Load registers a request keyed by path
 * and lower-cased name. Repeat requests for the same key merge into one queue entry with many
 * callbacks, and each request gets an id that ReleaseData can use to drop its pending callback.
 * LateUpdate works the queue one key at a time: it first lets AssetBundleManager download the
 * bundle when its check asks for that, then runs LoadBundle, which fills the cache and fires the
 * waiting callbacks. After OnDestroy the static entry points do nothing.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 리소스 매니져
/// </summary>
public class ResourceMng : MonoBehaviour
{
    /// <summary>
    /// 인스턴스
    /// </summary>
    private static ResourceMng s_instance;

    /// <summary>
    /// 파괴 판정
    /// </summary>
    private static bool s_isDestroy = false;

    /// <summary>
    /// 번들 파일 경로 포멧 (file:///{0}/Resources/Bundle/{Device}/{Path}/{Device}_{Path}_{Name}.unity3d)
    /// </summary>
    private readonly string m_bundlePathFM = "file:///{0}/Resources/Bundle/{1}/{2}/{1}_{2}_{3}.unity3d";

    /// <summary>
    /// 풀 경로 포멧 ({0}/{1})
    /// </summary>
    private readonly string m_resourcesPathFM = "{0}/{1}";

    /// <summary>
    /// 번들 커넥션 수
    /// </summary>
    private int m_curConnect = 0;

    /// <summary>
    /// 번들 커넥션 최대 수
    /// </summary>
    private int m_connectLimit = 1;

    /// <summary>
    /// 캐싱 자료
    /// </summary>
    private Dictionary<string, BundleContainer> m_loadedDatas = new Dictionary<string, BundleContainer>();

    /// <summary>
    /// 로딩 리스트
    /// </summary>
    private Dictionary<string, ResLoadData> m_loadingDatas = new Dictionary<string, ResLoadData>();

    /// <summary>
    /// 로딩 큐
    /// </summary>
    private Queue<string> m_loadingQueue = new Queue<string>();

    /// <summary>
    /// 유니크 아이디
    /// </summary>
    private int m_curInstanceId = 1;

    /// <summary>
    /// 제거된 리소스 목록
    /// </summary>
    private List<int> m_removedDatas = new List<int>();

    /// <summary>
    /// 다운로드 로딩 변수
    /// </summary>
    private ResLoadData loadingData;

    /// <summary>
    /// 트렌스폼
    /// </summary>
    private Transform m_transform;

    /// <summary>
    /// 패치 중
    /// </summary>
    public static bool InPatch = true;

    /// <summary>
    /// 다운로드 중
    /// </summary>
    private bool InDownload = false;

    /// <summary>
    /// 에러
    /// </summary>
    private bool IsError = false;

    /// <summary>
    /// 메세지 박스
    /// </summary>
    private bool showMsgBox = false;

    /// <summary>
    /// 인스턴스
    /// </summary>
    private static ResourceMng Instance
    {
        // Reuses a scene instance or creates one, but creates nothing once s_isDestroy is set, so
        // after OnDestroy this returns null. Init runs on whichever instance is found or made.
        get
        {
            if (null == s_instance)
            {
                s_instance = FindObjectOfType(typeof(ResourceMng)) as ResourceMng;

                if (null == s_instance && !s_isDestroy)
                {
                    GameObject temp = new GameObject("[ResourceManager]");
                    s_instance = temp.AddComponent<ResourceMng>();
                }

                if (s_instance != null) s_instance.Init();
            }

            return s_instance;
        }
    }

    /// <summary>
    /// 로드
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="_path"></param>
    /// <param name="_name"></param>
    /// <param name="_callback"></param>
    public static int Load<T>(string _path, string _name, Action<UnityEngine.Object> _callback) where T : UnityEngine.Object
    {
        // After destruction no load is started and 0 is returned, a value LoadResource never hands
        // out.
        if (s_isDestroy)
        {
            return 0;
        }

        return Instance.LoadResource<T>(_path, _name, _callback);
    }

    public static IEnumerator PreLoad<T>(string _path, HashSet<string> _names) where T : UnityEngine.Object
    {
        if (s_isDestroy)
        {
            yield break;
        }

        // Runs the preload on the manager's own coroutine runner, so the caller resumes only after
        // every name has been processed.
        yield return Instance.StartCoroutine(Instance._PreLoad<T>(_path, _names));
    }

    /// <summary>
    /// 캐쉬 정리
    /// </summary>
    public static void Clear(bool isSafe)
    {
        if (s_isDestroy)
        {
            return;
        }

        // A safe clear keeps containers still in use, while a full clear drops everything. Either
        // way, the following GC and UnloadUnusedAssets free what is no longer referenced.
        if (isSafe)
        {
            Instance.SafeClear();
        }
        else
        {
            Instance.Clear();
        }

        GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// 참조 정지
    /// </summary>
    /// <param name="_path"></param>
    /// <param name="_name"></param>
    /// <param name="obj"></param>
    public static void SafeRelease(string _path, string _name, int instanceKey, UnityEngine.Component obj = null)
    {
        if (s_isDestroy)
        {
            return;
        }
        // Names containing "bg_" are not handed back to their container.
        if (_name.Contains("bg_"))
        {
            return;
        }

        Instance.ReleaseData(_path, _name, instanceKey, obj);
    }
        
    /// <summary>
    /// 기본 설정
    /// </summary>
    private void Init()
    {
        // Caches the transform used as the parking parent for returned instances. Clearing
        // s_isDestroy lets the static entry points work again.
        m_transform = transform;

        s_isDestroy = false;

        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Message box handler. Only OK clears the error and download flags, letting LateUpdate resume
    /// the queue at the same head key.
    /// </summary>
    public void _FnPatchFail(MSG_BOX_RETURN ret)
    {
        if (ret == MSG_BOX_RETURN.OK)
        {
            showMsgBox = false;
            IsError = false;
            InDownload = false;
        }
    }

    /// <summary>
    /// 로딩 큐확인해서 있으면 로딩
    /// </summary>
    void LateUpdate()
    {
        // The checks run in order: patching, an empty queue, a load already holding the single
        // connection (m_connectLimit is 1), and an open message box each skip this frame before
        // any error is handled.
        if (ResourceMng.InPatch == true) return;

        if (m_loadingQueue.Count <= 0) return;

        if (m_curConnect >= m_connectLimit) return;

        if (showMsgBox) return;

        // A download error stops every coroutine on this manager, including a running LoadBundle,
        // and shows the message once; showMsgBox keeps it from repeating until OK is pressed.
        if (IsError == true)
        {
            StopAllCoroutines();

            showMsgBox = true;

            UIManager.Instance.Message("錯誤",
                                        "網路連線狀況不穩定。",
                                        MSG_BOX_TYPE.OK,
                                        _FnPatchFail);
            HideLoading();
            return;
        }

        if (InDownload)
        {
            return;
        }

        HideLoading();
        // InDownload stays set until DownloadFileCompleted or LoadBundle clears it, so only one
        // key is worked on at a time.
        InDownload = true;

        // Peek, not Dequeue: the key stays queued while a download runs, so after
        // DownloadFileCompleted a later frame checks it again.
        string key = m_loadingQueue.Peek();

        if (m_loadingDatas.TryGetValue(key, out loadingData) == false)
        {
            return;
        }

        // For example, on Android with path "ui" and name "Main" (stored as "main"), the bundle
        // name is android_ui_main, matching the file part of _GetBundlePath.
        string bundleName = String.Format("{0}_{1}_{2}", _GetDeviceType(), loadingData._path, loadingData._name);
        if (AssetBundleManager.Instance.CheckAssetBundle(bundleName) ==  true)
        {
            if (UIManager.Instance.CheckCanShowLoading() == true)
            {
                ShowLoading();
            }

            // No dequeue here. The completion only resets flags, and the actual load happens on a
            // later pass.
            AssetBundleManager.Instance.DownloadAssetBundleAsync(bundleName, DownloadFileCompleted);
        }
        else
        {
            StartCoroutine(LoadBundle(loadingData._path, loadingData._name, loadingData._resType));
            // Dequeued only once LoadBundle has started. Its m_curConnect increment runs before
            // its first yield, so it blocks further starts until it finishes.
            m_loadingQueue.Dequeue();
        }
    }

    /// <summary>
    /// ShowLoading and HideLoading both look up the object tagged UICommon on each call, and do
    /// nothing if it or its UICommon component is missing.
    /// </summary>
    public void ShowLoading()
    {
        GameObject objUICommon = GameObject.FindGameObjectWithTag("UICommon");
        if (objUICommon != null)
        {
            UICommon ui = objUICommon.GetComponent<UICommon>();
            if (ui != null)
            {
                ui.ShowLoading(true);                
            }
        }

    }

    public void HideLoading()
    {
        GameObject objUICommon = GameObject.FindGameObjectWithTag("UICommon");
        if (objUICommon != null)
        {
            UICommon ui = objUICommon.GetComponent<UICommon>();
            if (ui != null)
            {
                ui.ShowLoading(false);                
            }
        }
    }

    /// <summary>
    /// Any error is kept in IsError for LateUpdate to report; loadingData and InDownload are reset
    /// either way.
    /// </summary>
    private void DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
    {
        if (e.Error != null)
        {
            IsError = true;
        }

        loadingData = null;
        InDownload = false;
    }

    /// <summary>
    /// 리소스 로드(Main)
    /// </summary>
    /// <param name="_path">경로</param>
    /// <param name="_name">이름</param>
    /// <param name="_callback">콜백</param>
    public int LoadResource<T>(string _path, string _name, Action<UnityEngine.Object> _callback) where T : UnityEngine.Object
    {
        return LoadResource(_path, _name, typeof(T), _callback);
    }

    public IEnumerator _PreLoad<T>(string _path, HashSet<string> _names) where T : UnityEngine.Object
    {
        // Warms the cache for each name. A cached entry, or a freshly loaded one, yields an
        // instance that is parked inactive and handed straight back through Restore. These loads
        // bypass the queue and the connection count, and a failed one is skipped silently.
        foreach (string _name in _names)
        {
            string key = _GetResourcesPath(_path, _name);
            BundleContainer bc = null;
            if (m_loadedDatas.TryGetValue(key, out bc))
            {
                UnityEngine.Component obj = bc.GetInstance();

                if (obj != null)
                {
                    obj.transform.parent = m_transform;
                    m_transform.parent = null;
                    NGUITools.SetActive(obj.gameObject, false);
                }

                bc.Restore(obj);
                continue;
            }

            WWW www = new WWW(_GetBundlePath(_path, _name));
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                bc = new BundleContainer(typeof(T), _name, www.assetBundle);
                m_loadedDatas.Add(key, bc);

                UnityEngine.Component obj = bc.GetInstance();

                if (obj != null)
                {
                    obj.transform.parent = m_transform;
                    m_transform.parent = null;
    
                    NGUITools.SetActive(obj.gameObject, false);
                }

                bc.Restore(obj);
            }

            www.Dispose();
        }
    }

    /// <summary>
    /// 리소스 로드(Main)
    /// </summary>
    /// <param name="_path">경로</param>
    /// <param name="_name">이름</param>
    /// <param name="_type">타입</param>
    /// <param name="_callback">콜백</param>
    public int LoadResource(string _path, string _name, Type _type, Action<UnityEngine.Object> _callback)
    {
        // Every call gets a fresh id, even a cache hit. When the counter wraps around through
        // negative values, it skips 0.
        m_curInstanceId++;

        if (m_curInstanceId == 0)
        {
            m_curInstanceId = 1;
        }

        string pathAndName = _GetResourcesPath(_path, _name);

        BundleContainer bc = null;

        // Cache hit: the callback runs synchronously, before the id is returned. Whether it gets
        // GetInstance or GetMainAsset depends on whether the type derives from Component.
        if (m_loadedDatas.TryGetValue(pathAndName, out bc))
        {
            if (_type.IsSubclassOf(typeof(Component)))
            {
                _callback(bc.GetInstance());
            }
            else
            {
                _callback(bc.GetMainAsset());
            }

            return m_curInstanceId;
        }

        ResLoadData loadData = null;

        // A second request for a key already loading only adds its callback, so the bundle is
        // fetched once. The type stored is the first request's, and it decides for every waiting
        // callback whether an instance or the main asset is passed.
        if (m_loadingDatas.TryGetValue(pathAndName, out loadData) == false)
        {
            loadData = new ResLoadData();
            loadData._name = _name.ToLower();
            loadData._path = _path;
            loadData._resType = _type;

            m_loadingDatas.Add(pathAndName, loadData);
            m_loadingQueue.Enqueue(pathAndName);
        }

        loadData._callBacks.Add(m_curInstanceId, _callback);

        return m_curInstanceId;
    }

    /// <summary>
    /// 리소스 로드(코루틴)
    /// </summary>
    /// <param name="_path">경로</param>
    /// <param name="_name">이름</param>
    /// <param name="type">타입</param>
    private IEnumerator LoadBundle(string _path, string _name, Type type)
    {
        // Counted before the yield, so LateUpdate sees the connection busy while the file loads.
        m_curConnect++;
        WWW www = new WWW(_GetBundlePath(_path, _name));
        yield return www;

        string pathAndName = _GetResourcesPath(_path, _name);

        // On failure, the pending callbacks are dropped without being called and the key is no
        // longer tracked, so a later Load starts over.
        if (string.IsNullOrEmpty(www.error))
        {
            BundleContainer bc = null;

            // If the key was cached in the meantime, for example by _PreLoad, the new bundle is
            // unloaded and the cached container serves the callbacks.
            if (m_loadedDatas.TryGetValue(pathAndName, out bc))
            {
                www.assetBundle.Unload(true);

                // 원래 이런 일이 일어나서는 안된다.
                Debug.LogError("Already Load Bundle : " + pathAndName);
            }
            else
            {
                bc = new BundleContainer(type, _name, www.assetBundle);
                m_loadedDatas.Add(pathAndName, bc);
                Debug.Log("Load From Resources Success! m_loadedDatas Add Key=" + pathAndName);
            }

            ResLoadData loadData = null;
            if (m_loadingDatas.TryGetValue(pathAndName, out loadData))
            {
                foreach (KeyValuePair<int, Action<UnityEngine.Object>> cb in loadData._callBacks)
                {
                    if (type.IsSubclassOf(typeof(Component)))
                    {
                        cb.Value(bc.GetInstance());
                    }
                    else
                    {
                        cb.Value(bc.GetMainAsset());
                    }
                    Debug.Log("Callback m_curInstanceId=" + cb.Key);
                }
            }
            // The callbacks run while the key is already cached, so one that loads the same key
            // again gets it at once.
            m_loadingDatas.Remove(pathAndName);
        }
        else
        {
            // 실패했을 때 처리
            m_loadingDatas.Remove(pathAndName);
        }

        www.Dispose();

        // Clearing InDownload and freeing the connection lets the next LateUpdate start the
        // following queued key.
        InDownload = false;
        HideLoading();
        m_curConnect--;
    }

    /// <summary>
    /// 번들 경로
    /// </summary>
    /// <param name="_path"></param>
    /// <param name="_name"></param>
    /// <returns></returns>
    private string _GetBundlePath(string _path, string _name)
    {
        // For example, on Android with path "ui" and name "Main", this gives
        // Resources/Bundle/android/ui/android_ui_main.unity3d under persistentDataPath.
        return String.Format(m_bundlePathFM, Application.persistentDataPath, _GetDeviceType(), _path, _name.ToLower());
    }

    /// <summary>
    /// 풀 경로
    /// </summary>
    /// <param name="_path"></param>
    /// <param name="_name"></param>
    /// <returns></returns>
    private string _GetResourcesPath(string _path, string _name)
    {
        // The name is lower-cased as the stored name and the bundle path are, so LoadBundle finds
        // the entry that LoadResource made.
        return String.Format(m_resourcesPathFM, _path, _name.ToLower());
    }

    /// <summary>
    /// 디바이스 타입
    /// </summary>
    /// <returns></returns>
    private string _GetDeviceType()
    {
        // The macOS editor counts as iphone, so editor runs there read the iOS bundles; every
        // other platform falls back to android.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXEditor)
        {
            return "iphone";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            return "android";
        }
        return "android";
    }

    /// <summary>
    /// 정리
    /// </summary>
    public void Clear()
    {
        // Pending LoadBundle coroutines are stopped first so none adds to the dictionaries after
        // they are emptied; the queue goes with them.
        StopAllCoroutines();

        foreach (var data in m_loadedDatas)
        {
            data.Value.Clear();
        }

        m_loadedDatas.Clear();
        m_loadingDatas.Clear();
        m_loadingQueue.Clear();
        m_removedDatas.Clear();

        // A stopped LoadBundle no longer frees its connection, so LateUpdate may start the next load.
        m_curConnect = 0;
        InDownload = false;
    }

    /// <summary>
    /// 정리
    /// </summary>
    public void SafeClear()
    {
        // Keys are gathered first because a Dictionary cannot be changed while it is being
        // enumerated.
        List<string> removeKeys = new List<string>();

        foreach (var data in m_loadedDatas)
        {
            // Containers still in use are kept, together with their dictionary entries.
            if (data.Value.IsUsed)
            {
                continue;
            }

            data.Value.Clear();

            removeKeys.Add(data.Key);
        }

        foreach(string key in removeKeys)
        {
            m_loadedDatas.Remove(key);
        }
    }

    /// <summary>
    /// 파괴
    /// </summary>
    private void OnDestroy()
    {
        // Clear runs before s_isDestroy is set. From then on the static methods return early, and
        // Instance creates no replacement.
        Clear();

        s_instance = null;
        s_isDestroy = true;
    }

    /// <summary>
    /// 데이터 삭제
    /// </summary>
    /// <param name="_path"></param>
    /// <param name="_name"></param>
    public void ReleaseData(string _path, string _name, int instanceKey, UnityEngine.Component obj = null)
    {
        string pathAndName = _GetResourcesPath(_path, _name);
        BundleContainer bc = null;

        // A loaded resource goes back to its container. A non-null obj is first moved under the
        // manager and deactivated.
        if (m_loadedDatas.TryGetValue(pathAndName, out bc))
        {
            if (obj != null)
            {
                obj.transform.parent = m_transform;
                m_transform.parent = null;
                NGUITools.SetActive(obj.gameObject, false);
            }

            bc.Restore(obj);

            return;
        }

        ResLoadData loadData = null;
        // Still loading: only this request's callback is dropped, so the other callbacks still
        // fire when the bundle arrives.
        if (m_loadingDatas.TryGetValue(pathAndName, out loadData))
        {
            // 이런경우는 없다..
            if (loadData._callBacks.ContainsKey(instanceKey))
            {
                loadData._callBacks.Remove(instanceKey);
            }

            return;
        }

        // 이미 지워진 리소스 지울 필요가 없다 (따라서 이런 경우는 이상한 케이스)
    }
}
