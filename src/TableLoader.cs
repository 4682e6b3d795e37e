/*
 * Loads every data table named in eDB, except None, from its own asset bundle. The tables go to a
 * callback as a name-to-data dictionary, and then the loader destroys itself. The bundles are kept
 * in a static list so they outlive this component, and the next Load unloads them first.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TableLoader : MonoBehaviour 
{
    /// <summary>
    /// 번들 파일 경로 포멧 (file:///{0}/Resources/Bundle/{Device}/{Path}/{Device}_{Path}_{Name}.unity3d)
    /// </summary>
    private readonly string m_bundlePathFM = "file:///{0}/Resources/Bundle/{1}/{2}/{1}_{2}_{3}.unity3d";    

    /// <summary>
    /// 인스턴스
    /// </summary>
    private static TableLoader s_instance = null;

    /// <summary>
    /// Static, so it survives the component's destruction at the end of each load.
    /// </summary>
    private static List<AssetBundle> s_loadedBundles = new List<AssetBundle>();
    /// <summary>
    /// 인스턴스
    /// </summary>
    public static TableLoader Instance
    {
        get
        {
            if (null == s_instance)
            {
                s_instance = FindObjectOfType(typeof(TableLoader)) as TableLoader;

                if (null == s_instance)
                {
                    GameObject temp = new GameObject("[TableLoader]");
                    s_instance = temp.AddComponent<TableLoader>();
                }
            }

            return s_instance;
        }
    }

    public void Load(Action<Dictionary<string, ObdenexData>> _CallBack)
    {
        // 기존 번들은 놔두면 안됨. 여기서 해제해주자.
        ClearBundles();

        StartCoroutine(CT_TableLoad(_CallBack));
    }

    private void ClearBundles()
    {
        foreach (AssetBundle bundle in s_loadedBundles)
        {
            // Unload(true) also destroys the assets taken from the bundle, so data from the
            // previous load is no longer valid after this.
            bundle.Unload(true);
        }

        s_loadedBundles.Clear();
    }

    private IEnumerator CT_TableLoad(Action<Dictionary<string, ObdenexData>> _CallBack)
    {        
        string[] tableNames = Enum.GetNames(typeof(eDB));
        Dictionary<string, ObdenexData> loadedDatas = new Dictionary<string,ObdenexData>();

        foreach (String _name in tableNames)
        {
            if (_name == "None")
            {
                continue;
            }

            // For a table named Item on Android, this reads
            // Bundle/android/db/android_db_item.unity3d under persistentDataPath; the asset inside
            // is loaded by the name as written, not lower-cased.
            string path = string.Format(m_bundlePathFM, Application.persistentDataPath, UIUtil.GetDeviceType(), "db", _name.ToLower());
            WWW www = new WWW(path);
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                
                ObdenexData data = www.assetBundle.Load(_name) as ObdenexData;
                s_loadedBundles.Add(www.assetBundle);
                loadedDatas.Add(_name, data);
            }
            else
            {
                // A failed table is only logged. The dictionary has no key for it, and loading
                // goes on with the next table.
                Debug.LogError(path + " : " + www.error);
            }

            www.Dispose();
        }
                
        _CallBack(loadedDatas);        
        // OnDestroy then clears s_instance, so the next Instance access creates a fresh loader.
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        s_instance = null;
    }

}
