/*
 * Downloads asset bundles from a server into local storage and keeps track of which versions are
 * on disk. A coroutine fetches a JSON list of bundles and drops any entry whose path would leave
 * the save folder. It then compares that list either with each local file's MD5 (full check) or
 * with a plain-text patch log, and queues the bundles that are new or changed. A second coroutine
 * chain downloads the queue one bundle at a time, saves each file and records its MD5 in the log.
 * A separate "first patch" list follows the same path with its own queue and events, while
 * hashing, log comparison and LZMA decompression run on background threads that the coroutines
 * poll every frame.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using LitJson;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Zip.Compression;


using System.Threading;
using System.ComponentModel;
using System.Net;

public class AssetBundleManager : MonoBehaviour
{
    /// <summary>
    /// The bundle being fetched by whichever download chain is running: set from the head of its
    /// queue and read until that entry is dequeued, and shared by the main and first-patch chains.
    /// </summary>
    private BundleFileInfo CurFileInfo = null;
    private static AssetBundleManager instance;
    /// <summary>
    /// Overwritten in Awake with the configured download server plus "/". Every remote URL is this
    /// + PatchTargetName + "/" + a file or bundle path.
    /// </summary>
    public string ServerUrl = "http://127.0.0.1/";
    /// <summary>
    /// Root for local data: bundles go under SavePath + TargetName + "/", and the patch log sits
    /// directly in SavePath.
    /// </summary>
    public string SavePath = Application.persistentDataPath + "/Resources/Bundle/";
    public string bundleInfoFileName = "BundleInfoFile.txt";
    /// <summary>
    /// Server folder for the list files and bundles, while TargetName names the local subfolder.
    /// For example, a bundle at ServerUrl + "android_1_1_0/ui/x.ab" is saved as SavePath +
    /// "android/ui/x.ab".
    /// </summary>
    public string PatchTargetName = "android_1_1_0";
    public string TargetName = "android";  
    /// <summary>
    /// Queue length when a comparison finishes. Progress reported to callers is this minus the
    /// entries still queued, and TotalFirstPatch plays the same role for FirstPatchList.
    /// </summary>
    public int TotalBundle = 0;
    public int TotalFirstPatch = 0;

    /// <summary>
    /// Server bundle list keyed by BundleName. The comparison threads and every lookup method read
    /// it, so it must be filled by DownloadBundleInfoFile before they run.
    /// </summary>
    private Dictionary<string,BundleFileInfo> bundleInfos = new Dictionary<string,BundleFileInfo>();
    private Dictionary<string, BundleFileInfo> firstInfos = new Dictionary<string, BundleFileInfo>();
    /// <summary>
    /// Bundles still to fetch. An entry leaves the queue only after it is saved, so a failed
    /// download stays at the head.
    /// </summary>
    private Queue<BundleFileInfo> Downloadlist = new Queue<BundleFileInfo>();
    private Queue<BundleFileInfo> FirstPatchList = new Queue<BundleFileInfo>();
    /// <summary>
    /// In-memory copy of the patch log: for each saved bundle, its location and the MD5 taken from
    /// the server list when it was saved.
    /// </summary>
    private Dictionary<string, PatchLogInfo> PatchLogs = new Dictionary<string, PatchLogInfo>();

    public static string firstPatchFileName = "FirstPatchFile.txt";
    public static string PatchLogFileName = "patchlog";

    /// <summary>
    /// Lazily creates a persistent GameObject carrying this component when no instance has been
    /// registered yet, so callers can use Instance before any scene object exists.
    /// </summary>
    public static AssetBundleManager Instance
    {
        get
        {
            if (instance == null)
            {
                //create an empty object to bind the script.
                GameObject assetbundlemanager = new GameObject();
                instance = assetbundlemanager.AddComponent<AssetBundleManager>();
                assetbundlemanager.name = "AssetBundleManager";
                DontDestroyOnLoad(assetbundlemanager);
            }
            return instance;
        }
    }


    /// <summary>
    /// Each callback starts as an empty delegate so it can be invoked without a null check. The int
    /// arguments are bundle counts: the queue total on completion of a list, and the number
    /// finished on progress.
    /// </summary>
    public System.Action OnDownloadBundleInfoFileError = delegate { };
    public System.Action<int> OnDownloadBundleInfoFileCompleted = delegate { };
    public System.Action<int> OnDownloadListProgress = delegate { };
    public System.Action OnDownloadAssetBundleError = delegate { };
    public System.Action OnDownloadAssetBundlesCompleted = delegate { };

    public System.Action OnDownloadFirstPatchFileError = delegate { };
    public System.Action<int> OnDownloadFirstPatchFileCompleted = delegate { };
    public System.Action<int> OnFirstPatchListProgress = delegate { };
    public System.Action OnDownloadFirstPatchABError = delegate { };
    public System.Action OnDownloadFirstPatchABCompleted = delegate { };

    // Use this for initialization
    void Awake()
    {
        // Any ServerUrl set before wake-up is replaced here.
        ServerUrl = SelectorData.GD.Server.DownLoadServer + "/";
    }

    void Start()
    {
        // Only registers itself when the Instance getter has not already created one, so the first
        // component becomes the shared one.
        if(instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        // Lets Unity keep updating, and so keep the download coroutines running, while the
        // application is not focused.
        Application.runInBackground = true;
    }

    void OnDestroy()
    {
        // Collections are cleared and then nulled. The list and comparison coroutines check for
        // null and build fresh ones.
        bundleInfos.Clear();
        Downloadlist.Clear();
        PatchLogs.Clear();

        bundleInfos = null;
        Downloadlist = null;
        PatchLogs = null;

    }

    #region run AssetBundle Thread

    /// <summary>
    /// Main entry point. FullCheck selects hashing every local file rather than trusting the patch
    /// log, RunDownload chains straight into downloading the queue, and Decompress is passed
    /// through to that download.
    /// </summary>
    public void StartDownloadBundleInfoFile(bool RunDownload = false, bool FullCheck = false, bool Decompress = false)
    {
        StartCoroutine(DownloadBundleInfoFile(RunDownload, FullCheck, Decompress));
    }

    /// <summary>
    /// Starts or resumes the download chain on the current Downloadlist. After an error, calling it
    /// again retries from the bundle that failed.
    /// </summary>
    public void StartDownloadAssetBundleFile(bool Decompress = false)
    {
        StartCoroutine(DownloadAssetBundleFile(Decompress));
    }

    /// <summary>
    /// Entry point for the first-patch list. RunDownload chains into DownloadFirstPatchABFile once
    /// that list has been compared with the patch log.
    /// </summary>
    public void StartDownloadFirstPatchFile(bool RunDownload = false, bool Decompress = false)
    {
        StartCoroutine(DownloadFirstPatchFile(RunDownload, Decompress));
    }

    public void StartDownloadFirstPatchABFile(bool Decompress = false)
    {
        StartCoroutine(DownloadFirstPatchABFile(Decompress));
    }


    #endregion

    #region IEnumerators

    /// <summary>
    /// Full check: queues every listed bundle whose local file is missing or whose MD5 differs,
    /// ignoring the patch log.
    /// </summary>
    IEnumerator CheckBundleInfoFileDiff(bool RunDownload, bool Decompress)
    {
        Debug.Log(string.Format("CheckBundleInfoFileDiff:R[{0}]D[{1}]", RunDownload, Decompress));

        if (Downloadlist == null)
        {
            Downloadlist = new Queue<BundleFileInfo>();
        }
        else
        {
            Downloadlist.Clear();
        }

        //Thread............can't use newer Unity API.
        Thread tCompareLocalFile = new Thread(ThreadCompareLocalFile);
        tCompareLocalFile.Name = "ThreadCompareFile";
        tCompareLocalFile.IsBackground = true;
        tCompareLocalFile.Start();

        // Yields one frame at a time until the worker's Stopped bit is set. Downloadlist is read
        // only after this, so the main thread never touches it while the thread is filling it.
        while ((tCompareLocalFile.ThreadState & ThreadState.Stopped) != ThreadState.Stopped)
        {
            yield return null;
        }

        TotalBundle = Downloadlist.Count;

        Debug.Log("Total need to download:" + Downloadlist.Count);
        OnDownloadBundleInfoFileCompleted(TotalBundle);

        // The download chain is started without being yielded on, so this coroutine ends while
        // downloading continues.
        if(RunDownload)
            StartCoroutine(DownloadAssetBundleFile(Decompress));

    }

    /// <summary>
    /// Log-based check, in a fixed order: load the log, drop log entries (and their files) no
    /// longer on the server, then queue new or changed bundles. For example, with log {A, B, D},
    /// server {A changed, C, D same}: B's file is deleted, A and C are queued, and the log keeps
    /// only D.
    /// </summary>
    IEnumerator CheckPatchLogFileDiff(bool RunDownload, bool Decompress)
    {
        Debug.Log(string.Format("CheckPatchLogFileDiff:R[{0}]D[{1}]", RunDownload, Decompress));
        // Refills PatchLogs from disk, so entries appended by earlier downloads are included.
        ReadPatchLogFile(SavePath + PatchLogFileName, PatchLogs);

        if (Downloadlist == null)
        {
            Downloadlist = new Queue<BundleFileInfo>();
        }
        else
        {
            Downloadlist.Clear();
        }

        //Thread............can't use newer Unity API.
        Thread tComparePatchLog = new Thread(ThreadComparePatchLog);
        tComparePatchLog.Name = "ThreadComparePatchLog";
        tComparePatchLog.IsBackground = true;
        tComparePatchLog.Start();

        while ((tComparePatchLog.ThreadState & ThreadState.Stopped) != ThreadState.Stopped)
        {
            yield return null;
        }

        //Thread............can't use newer Unity API.
        Thread tComparePatchLogFile = new Thread(ThreadComparePatchLogFile);
        tComparePatchLogFile.Name = "ThreadComparePatchLogFile";
        tComparePatchLogFile.IsBackground = true;
        tComparePatchLogFile.Start();

        while ((tComparePatchLogFile.ThreadState & ThreadState.Stopped) != ThreadState.Stopped)
        {
            yield return null;
        }

        //第一次下载
        if (PatchLogs.Count == 0)
        {
            foreach (var bundleInfo in bundleInfos)
            {
                Downloadlist.Enqueue(bundleInfo.Value);
            }
        }

        // Rewrites the whole log so entries removed by the compare threads (deleted bundles and
        // changed ones) disappear from the file too.
        WritePatchLogFile(SavePath + PatchLogFileName, PatchLogs);

        TotalBundle = Downloadlist.Count;

        Debug.Log("Total need to download:" + Downloadlist.Count);
        OnDownloadBundleInfoFileCompleted(TotalBundle);

        if (RunDownload)
            StartCoroutine(DownloadAssetBundleFile(Decompress));
    }

    IEnumerator DownloadBundleInfoFile(bool RunDownload, bool FullCheck, bool Decompress)
    {
        // Waits until Unity's cache system is ready before any request is made.
        while (!Caching.ready)
        {
            yield return null;
        }

        //Dictionary resets.
        if (bundleInfos == null)
        {
            bundleInfos = new Dictionary<string, BundleFileInfo>();
        }
        else
        {
            bundleInfos.Clear();
        }

        // The current time in the query string gives each request a distinct URL, so a cached copy
        // of the list is not reused.
        string ABPath = ServerUrl + PatchTargetName + "/" + bundleInfoFileName + "?t=" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
       
        //check file info;
        Debug.Log("CheckBundleInfoFile");
        using (WWW www = new WWW(ABPath))
        {

            yield return www;

            // On failure bundleInfos stays empty and no comparison runs; only the error event
            // fires.
            if (www.error != null)
            {
                OnDownloadBundleInfoFileError();
                Debug.LogError("Download " + bundleInfoFileName + " Error!");
                yield break;
            }

            if (www.isDone)
            {
                // The list text is a JSON array of BundleFileInfo objects, mapped by property
                // name.
                List<BundleFileInfo> JsonInfos = JsonMapper.ToObject<List<BundleFileInfo>>(www.text);
                foreach (BundleFileInfo data in JsonInfos)
                {
                    // Entries that would resolve outside the save folder are logged and skipped,
                    // so they are never queued, downloaded or deleted.
                    if (!IsBundlePathInSaveFolder(data))
                    {
                        Debug.LogError("Invalid bundle path:" + data.DirectoryName + "/" + data.BundleName + data.BundleExtension);
                        continue;
                    }
                    // Dictionary.Add throws if the list holds the same BundleName twice.
                    bundleInfos.Add(data.BundleName, data);
                }

                Debug.Log("Download " + bundleInfoFileName + " Completed!");
            }

            www.Dispose();
        }

        // Frees memory left from the request before the comparison allocates more.
        Resources.UnloadUnusedAssets();
        GC.Collect();

        // The comparison is yielded on, so this coroutine ends only after the queue is built.
        if (FullCheck)
            yield return StartCoroutine(CheckBundleInfoFileDiff(RunDownload, Decompress));
        else
            yield return StartCoroutine(CheckPatchLogFileDiff(RunDownload, Decompress));

    }

    /// <summary>
    /// Downloads one queued bundle per call and then calls itself, until the queue is empty.
    /// Progress is counted before each step: with TotalBundle 5 and 3 entries left it reports 2,
    /// and with none left it reports 5 and fires the completed event.
    /// </summary>
    IEnumerator DownloadAssetBundleFile(bool Decompress)
    {
        while (!Caching.ready)
        {
            yield return null;
        }

        OnDownloadListProgress(TotalBundle - Downloadlist.Count);

        Debug.Log(string.Format("DownloadList Progress:{0}/{1}", TotalBundle - Downloadlist.Count , TotalBundle));
        
        if (Downloadlist.Count > 0)
        {
            // Peek rather than Dequeue: the entry is removed only after its file and log entry are
            // written.
            CurFileInfo = Downloadlist.Peek();
        }
        else
        {
            OnDownloadAssetBundlesCompleted();
            Debug.Log("Download AssetBundles Completed!");
            yield break;
        }

        //get file info.
        string ABPath = ServerUrl + PatchTargetName + "/" + CurFileInfo.DirectoryName + "/" + CurFileInfo.BundleName + CurFileInfo.BundleExtension;

        WWW www = new WWW(ABPath);

        // Logs progress every frame and stops waiting as soon as the request reports an error.
        while (!www.isDone)
        {
            Debug.Log(string.Format("BundleName:{0},Size:{1},Progress:{2}", CurFileInfo.BundleName, CurFileInfo.Size, www.progress));

            if (www.error != null)
                break;

            yield return 1;
        }

        // The chain stops here with the bundle still at the head of Downloadlist; no log entry is
        // written.
        if (www.error != null)
        {
            OnDownloadAssetBundleError();
            Debug.Log("Download error:" + www.url + "\n" + www.error);
            www.Dispose();
            yield break;
        }

        if (www.isDone)
        {
            Debug.Log(string.Format("BundleName:{0},Size:{1},Progress:{2}", CurFileInfo.BundleName, CurFileInfo.Size, www.progress));

            if (Decompress)
            {
                // The downloaded bytes and the target path go to the worker thread in one object
                // array, because a parameterized thread start takes a single object.
                MemoryStream ms = new MemoryStream(www.bytes);
                
                object[] args = new object[] { 
                    ms, 
                    SavePath + TargetName + "/" + CurFileInfo.DirectoryName + "/" + CurFileInfo.BundleName + CurFileInfo.BundleExtension
                };

                //Thread............can't use newer Unity API.
                Thread tDecompress = new Thread(ThreadDecompressFileLZMA);
                tDecompress.Name = "ThreadDecompressFileLZMA";
                tDecompress.IsBackground = true;
                tDecompress.Start(args);

                while ((tDecompress.ThreadState & ThreadState.Stopped) != ThreadState.Stopped)
                {
                    yield return null;
                }

                // The stream is closed only after the thread has stopped, since the thread reads
                // from it.
                ms.Close();
            }
            else
            {
                // Plain save: the bytes are written unchanged, replacing any existing file.
                IOTools.EnsureDirectoryExists(SavePath + TargetName + "/" + CurFileInfo.DirectoryName + "/");

                string fileName = SavePath + TargetName + "/" + CurFileInfo.DirectoryName + "/" + CurFileInfo.BundleName + CurFileInfo.BundleExtension;
                FileStream fs = new FileStream(fileName, FileMode.Create);
                BinaryWriter binWrite = new BinaryWriter(fs);
                binWrite.Write(www.bytes);
                binWrite.Close();
                fs.Close();
                iOSSetNoBackupFlag(fileName);
            }

            // Records the MD5 from the server list, not a hash of the written file, so later log
            // checks trust this value.
            WritePatchLog(SavePath + PatchLogFileName, CurFileInfo.BundleName, CurFileInfo.BundleExtension, CurFileInfo.DirectoryName, CurFileInfo.MD5);

            Debug.Log("Download " + CurFileInfo.BundleName + " Completed!");

            Downloadlist.Dequeue();
        }

        www.Dispose();
        Resources.UnloadUnusedAssets();
        GC.Collect();

        // Recurses for the next entry. Each level waits for the next one, so this call finishes
        // only when the whole queue is done or a download fails.
        yield return StartCoroutine(DownloadAssetBundleFile(Decompress));
    }

    IEnumerator DownloadFirstPatchFile(bool RunDownload, bool Decompress)
    {
        while (!Caching.ready)
        {
            yield return null;
        }

        // Loads the log first so bundles already saved with a matching MD5 are not fetched again.
        ReadPatchLogFile(SavePath + PatchLogFileName, PatchLogs);

        if (firstInfos == null)
        {
            firstInfos = new Dictionary<string, BundleFileInfo>();
        }
        else
        {
            firstInfos.Clear();
        }

        if (FirstPatchList == null)
        {
            FirstPatchList = new Queue<BundleFileInfo>();
        }
        else
        {
            FirstPatchList.Clear();
        }

        // Same cache-avoiding query string as the main list request.
        string ABPath = ServerUrl + PatchTargetName + "/" + firstPatchFileName + "?t=" + DateTime.Now.ToString("yyyyMMddHHmmssfff");

        //check file info;
        Debug.Log("DownloadFirstPatchFile");
        using (WWW www = new WWW(ABPath))
        {

            yield return www;

            if (www.error != null)
            {
                OnDownloadFirstPatchFileError();
                Debug.LogError("Download " + firstPatchFileName + " Error!");
                yield break;
            }

            if (www.isDone)
            {
                List<BundleFileInfo> JsonInfos = JsonMapper.ToObject<List<BundleFileInfo>>(www.text);
                foreach (BundleFileInfo data in JsonInfos)
                {
                    if (!IsBundlePathInSaveFolder(data))
                    {
                        Debug.LogError("Invalid bundle path:" + data.DirectoryName + "/" + data.BundleName + data.BundleExtension);
                        continue;
                    }
                    firstInfos.Add(data.BundleName, data);
                }

                // Queues bundles that have no log entry or whose logged MD5 differs. Unlike the
                // main log check, log entries missing from this list are kept and no files are
                // deleted.
                foreach (var patchInfo in firstInfos)
                {
                    PatchLogInfo PatchLog = new PatchLogInfo();
                    PatchLogs.TryGetValue(patchInfo.Key, out PatchLog);

                    if (PatchLog == null)
                    {
                        FirstPatchList.Enqueue(patchInfo.Value);                      
                    }
                    else if (!string.Equals(patchInfo.Value.MD5, PatchLog.MD5))
                    {
                        FirstPatchList.Enqueue(patchInfo.Value);
                        // The stale entry is dropped so the log no longer claims the old version.
                        // WritePatchLog then appends a fresh entry once the new file is saved.
                        PatchLogs.Remove(patchInfo.Key);
                    }
                }

                // Persists the removals before any download starts.
                WritePatchLogFile(SavePath + PatchLogFileName, PatchLogs);

                TotalFirstPatch = FirstPatchList.Count;

                Debug.Log("Download " + firstPatchFileName + " Completed!");
                OnDownloadFirstPatchFileCompleted(TotalFirstPatch);

                // The download chain starts only after a successful parse; on error only the error
                // event fires.
                if (RunDownload)
                    StartCoroutine(DownloadFirstPatchABFile(Decompress));
            }

            www.Dispose();
        }

        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    /// <summary>
    /// Same step-by-step download as DownloadAssetBundleFile, but it consumes FirstPatchList,
    /// reports through the first-patch events and shares CurFileInfo and PatchLogs with the main
    /// chain.
    /// </summary>
    IEnumerator DownloadFirstPatchABFile(bool Decompress)
    {
        while (!Caching.ready)
        {
            yield return null;
        }

        OnFirstPatchListProgress(TotalFirstPatch - FirstPatchList.Count);

        Debug.Log(string.Format("FirstPatchList Progress:{0}/{1}", TotalFirstPatch - FirstPatchList.Count, TotalFirstPatch));

        if (FirstPatchList.Count > 0)
        {
            CurFileInfo = FirstPatchList.Peek();
        }
        else
        {
            OnDownloadFirstPatchABCompleted();
            Debug.Log("Download PatchTips Finished!");
            yield break;
        }

        //get file info.
        string ABPath = ServerUrl + PatchTargetName + "/" + CurFileInfo.DirectoryName + "/" + CurFileInfo.BundleName + CurFileInfo.BundleExtension;

        WWW www = new WWW(ABPath);

        while (!www.isDone)
        {
            Debug.Log(string.Format("BundleName:{0},Size:{1},Progress:{2}", CurFileInfo.BundleName, CurFileInfo.Size, www.progress));

            if (www.error != null)
                break;

            yield return 1;
        }

        if (www.error != null)
        {
            OnDownloadFirstPatchABError();
            Debug.Log("Download error:" + www.url + "\n" + www.error);
            www.Dispose();
            yield break;
        }

        if (www.isDone)
        {
            Debug.Log(string.Format("BundleName:{0},Size:{1},Progress:{2}", CurFileInfo.BundleName, CurFileInfo.Size, www.progress));

            if (Decompress)
            {
                MemoryStream ms = new MemoryStream(www.bytes);

                object[] args = new object[] { 
                    ms, 
                    SavePath + TargetName + "/" + CurFileInfo.DirectoryName + "/" + CurFileInfo.BundleName + CurFileInfo.BundleExtension
                };

                //Thread............can't use newer Unity API.
                Thread tDecompress = new Thread(ThreadDecompressFileLZMA);
                tDecompress.Name = "ThreadDecompressFileLZMA";
                tDecompress.IsBackground = true;
                tDecompress.Start(args);

                while ((tDecompress.ThreadState & ThreadState.Stopped) != ThreadState.Stopped)
                {
                    yield return null;
                }

                ms.Close();
            }
            else
            {
                IOTools.EnsureDirectoryExists(SavePath + TargetName + "/" + CurFileInfo.DirectoryName + "/");

                string fileName = SavePath + TargetName + "/" + CurFileInfo.DirectoryName + "/" + CurFileInfo.BundleName + CurFileInfo.BundleExtension;

                FileStream fs = new FileStream(fileName, FileMode.Create);
                BinaryWriter binWrite = new BinaryWriter(fs);
                binWrite.Write(www.bytes);
                binWrite.Close();
                fs.Close();
                iOSSetNoBackupFlag(fileName);
            }

            // Uses the same patch log as the main chain, so later main checks see these bundles as
            // already saved.
            WritePatchLog(SavePath + PatchLogFileName, CurFileInfo.BundleName, CurFileInfo.BundleExtension, CurFileInfo.DirectoryName, CurFileInfo.MD5);

            Debug.Log("Download " + CurFileInfo.BundleName + " Completed!");

            FirstPatchList.Dequeue();
        }

        www.Dispose();
        Resources.UnloadUnusedAssets();
        GC.Collect();

        yield return StartCoroutine(DownloadFirstPatchABFile(Decompress));
    }
    #endregion


    #region Normal Method

    /// <summary>
    /// Parses the log's four-line blocks ("BundleName:", "BundleExtension:", "DirectoryName:",
    /// "MD5:") into the given dictionary after clearing it.
    /// </summary>
    private void ReadPatchLogFile(string path, Dictionary<string, PatchLogInfo> PatchLogs)
    {
        if (PatchLogs == null)
        {
            PatchLogs = new Dictionary<string, PatchLogInfo>();
        }
        else
        {
            PatchLogs.Clear();
        }

        if (File.Exists(path))
        {
            StreamReader sr = new StreamReader(path);
            try
            {
                string str;
                while ((str = sr.ReadLine()) != null)
                {
                    // Lines that do not start a block, such as the blank separators, are skipped.
                    if (str.StartsWith("BundleName:"))
                    {
                        string bundlename = str.Substring("BundleName:".Length);

                        PatchLogInfo PatchLog = new PatchLogInfo();
                        PatchLog.BundleName = bundlename;

                        str = sr.ReadLine();
                        // A missing or misordered field is logged, but the entry is still stored
                        // with that field left null.
                        if (str != null && str.StartsWith("BundleExtension:"))
                        {
                            PatchLog.BundleExtension = str.Substring("BundleExtension:".Length);
                        }
                        else
                        {
                            Debug.LogError("CreateAssetBundles.cs: Error reading bundle control file! - Delete the current control file to start over");
                        }

                        str = sr.ReadLine();
                        if (str != null && str.StartsWith("DirectoryName:"))
                        {
                            PatchLog.DirectoryName = str.Substring("DirectoryName:".Length);
                        }
                        else
                        {
                            Debug.LogError("CreateAssetBundles.cs: Error reading bundle control file! - Delete the current control file to start over");
                        }

                        str = sr.ReadLine();
                        if (str != null && str.StartsWith("MD5:"))
                        {
                            PatchLog.MD5 = str.Substring("MD5:".Length);
                        }
                        else
                        {
                            Debug.LogError("CreateAssetBundles.cs: Error reading bundle control file! - Delete the current control file to start over");
                        }

                        // If a name appears twice, the later block wins.
                        if(PatchLogs.ContainsKey(bundlename))
                        {
                            PatchLogs[bundlename] = PatchLog;
                        }
                        else
                        {
                            PatchLogs.Add(bundlename, PatchLog);
                        }
                    }
                }
            }
            catch (IOException ex)
            {
                UnityEngine.Debug.Log(ex.Message);
            }

            sr.Close();
        }
    }

    /// <summary>
    /// Records one saved bundle. A known name updates the dictionary and rewrites the whole file; a
    /// new name appends one block to the file and adds it to the dictionary.
    /// </summary>
    private void WritePatchLog(string path, string BundleName, string BundleExtension, string DirectoryName, string MD5)
    {
        if (PatchLogs != null && PatchLogs.ContainsKey(BundleName))
        {
            PatchLogInfo PatchLog = new PatchLogInfo();
            PatchLog.BundleName = BundleName;
            PatchLog.BundleExtension = BundleExtension;
            PatchLog.DirectoryName = DirectoryName;
            PatchLog.MD5 = MD5;

            PatchLogs[BundleName] = PatchLog;

            WritePatchLogFile(SavePath + PatchLogFileName, PatchLogs);
        }
        else
        {
            // Append branch: the file is created if absent, and the block has no blank separator,
            // which the reader does not need.
            IOTools.EnsureDirectoryExists(path);

            StreamWriter sw = new StreamWriter(path, true);
            sw.WriteLine("BundleName:" + BundleName);
            sw.WriteLine("BundleExtension:" + BundleExtension);
            sw.WriteLine("DirectoryName:" + DirectoryName);
            sw.WriteLine("MD5:" + MD5);
            sw.Close();
            iOSSetNoBackupFlag(path);

            // Kept in the dictionary too, so that a later rewrite of the whole log keeps this entry.
            if (PatchLogs != null)
                PatchLogs.Add(BundleName, new PatchLogInfo { BundleName = BundleName, BundleExtension = BundleExtension, DirectoryName = DirectoryName, MD5 = MD5 });
        }

    }

    /// <summary>
    /// Replaces the file with one block per dictionary entry, each followed by a blank line, so
    /// on-disk order follows dictionary order.
    /// </summary>
    private void WritePatchLogFile(string path, Dictionary<string, PatchLogInfo> PatchLogs)
    {
        IOTools.EnsureDirectoryExists(path);

        StreamWriter sw = new StreamWriter(path);
        foreach (var patchInfo in PatchLogs)
        {
            sw.WriteLine("BundleName:" + patchInfo.Key);
            sw.WriteLine("BundleExtension:" + patchInfo.Value.BundleExtension);
            sw.WriteLine("DirectoryName:" + patchInfo.Value.DirectoryName);
            sw.WriteLine("MD5:" + patchInfo.Value.MD5);
            sw.WriteLine();
        }
        sw.Write(string.Empty);
        sw.Close();
        iOSSetNoBackupFlag(path);
    }

    /// <summary>
    /// True only when the bundle's resolved full path starts with the resolved SavePath +
    /// TargetName + "/". For example, a DirectoryName of "../other" resolves above that folder and
    /// is rejected. Any exception from path resolution counts as outside.
    /// </summary>
    private bool IsBundlePathInSaveFolder(BundleFileInfo info)
    {
        try
        {
            string baseDir = Path.GetFullPath(SavePath + TargetName + "/");
            string fullPath = Path.GetFullPath(baseDir + info.DirectoryName + "/" + info.BundleName + info.BundleExtension);
            return fullPath.StartsWith(baseDir, StringComparison.Ordinal);
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Thread entry for decompression. The argument must be the { MemoryStream, target path } array
    /// built by the download coroutines.
    /// </summary>
    void ThreadDecompressFileLZMA(object values)
    {
        object[] data = (object[])values;

        LZMAHelper.DecompressFileLZMA((MemoryStream)data[0], (string)data[1]);
    }

    /// <summary>
    /// Removes log entries whose bundle is no longer in the server list and deletes the matching
    /// local file.
    /// </summary>
    void ThreadComparePatchLog()
    {
        UnityEngine.Debug.Log("ThreadComparePatchLog");

        if (PatchLogs.Count > 0)
        {
            // Iterates over a copy of the keys because entries are removed from PatchLogs inside
            // the loop.
            List<String> Keys = new List<string>(PatchLogs.Keys);

            for (int i = Keys.Count - 1; i >= 0; i--)
            {
                BundleFileInfo BundleFile = new BundleFileInfo();
                bundleInfos.TryGetValue(Keys[i], out BundleFile);
                if (BundleFile == null)
                {
                    PatchLogInfo PatchLog = PatchLogs[Keys[i]];

                    IOTools.DeleteFile(SavePath + TargetName + "/" + PatchLog.DirectoryName + "/" + PatchLog.BundleName + PatchLog.BundleExtension);

                    PatchLogs.Remove(Keys[i]);

                    UnityEngine.Debug.Log("Remove:" + Keys[i]);
                }
            }
        }
    }

    /// <summary>
    /// Queues bundles missing from the log or whose logged MD5 differs from the server's, and drops
    /// changed entries from the log. It does nothing when the log is empty; the calling coroutine
    /// handles that case.
    /// </summary>
    void ThreadComparePatchLogFile()
    {
        UnityEngine.Debug.Log("ThreadComparePatchLogFile");

        if (PatchLogs.Count > 0)
        {
            foreach (var bundleInfo in bundleInfos)
            {
                PatchLogInfo PatchLog = new PatchLogInfo();
                PatchLogs.TryGetValue(bundleInfo.Key, out PatchLog);

                if (PatchLog == null)
                {
                    Downloadlist.Enqueue(bundleInfo.Value);
                }
                else if (!string.Equals(bundleInfo.Value.MD5, PatchLog.MD5))
                {
                    Downloadlist.Enqueue(bundleInfo.Value);
                    PatchLogs.Remove(bundleInfo.Key);
                }
            }
        }
    }

    /// <summary>
    /// Checks each listed bundle on disk. A missing file is queued without hashing; an existing one
    /// is read fully and hashed.
    /// </summary>
    void ThreadCompareLocalFile()
    {
        UnityEngine.Debug.Log("ThreadCompareLocalFile");

        foreach (var bundleInfo in bundleInfos)
        {
            string file =
                SavePath + TargetName + "/"
                + bundleInfo.Value.DirectoryName + "/"
                + bundleInfo.Value.BundleName + bundleInfo.Value.BundleExtension;

            UnityEngine.Debug.Log("Check File Path:" + file);

            if (!File.Exists(file))
            {
                Downloadlist.Enqueue(bundleInfo.Value);
                continue;
            }

            string localmd5 = FileMD5Helper.GenerateFileMD5(file);
            // GenerateFileMD5 returns lowercase hex and string.Equals is case-sensitive, so a
            // server MD5 in uppercase always counts as changed.
            if (!string.Equals(bundleInfo.Value.MD5, localmd5))
            {
                Downloadlist.Enqueue(bundleInfo.Value);
            }
        }
    }

    #endregion

    #region Single Method

    /// <summary>
    /// Builds the bundle key from parts and lowercases it. For example, TargetName "android",
    /// FolderName "/UI", FileName "Main" gives "android_ui_main".
    /// </summary>
    public UnityEngine.Object GetAssetBundleMainAsset(string FolderName, string FileName, Type type = null)
    {
        string BundleName = Instance.TargetName + "_" + FolderName.TrimStart('/') + "_" + FileName;

        return GetAssetBundleMainAsset(BundleName.ToLower(), type);
    }

    /// <summary>
    /// Loads the asset named by the entry's FileName from the saved bundle file. Returns null if
    /// the name is not in bundleInfos, the file is missing, or the bundle cannot be created.
    /// </summary>
    public UnityEngine.Object GetAssetBundleMainAsset(string BundleName, Type type = null)
    {
        UnityEngine.Object TempObject = null;

        Resources.UnloadUnusedAssets();

        BundleFileInfo bundlefile = new BundleFileInfo();
        bundleInfos.TryGetValue(BundleName, out bundlefile);

        if (bundlefile != null)
        {
            string filepath = SavePath + TargetName + "/" + bundlefile.DirectoryName + "/" + bundlefile.BundleName + bundlefile.BundleExtension;
            if (File.Exists(filepath))
            {
                byte[] ResData = File.ReadAllBytes(filepath);
                // The whole file is read into memory and the bundle is built from that byte array.
                AssetBundle TempAssetBundle = AssetBundle.CreateFromMemoryImmediate(ResData);

                if (TempAssetBundle != null)
                {
                    if (type == null)
                    {
                        TempObject = TempAssetBundle.Load(bundlefile.FileName);
                    }
                    else
                    {
                        TempObject = TempAssetBundle.Load(bundlefile.FileName, type);
                    }

                    // Unload(false) releases the bundle itself but keeps the loaded object, so the
                    // returned asset stays usable.
                    TempAssetBundle.Unload(false);
                }
            }
        }

        return TempObject;
    }

    /// <summary>
    /// Returns true when the bundle needs downloading: the name is unknown, the file is missing, or
    /// its MD5 differs from the server list. False only when all three checks pass.
    /// </summary>
    public bool CheckAssetBundle(string BundleName)
    {
        Debug.Log("CheckAssetBundle:" + BundleName);

        BundleName = BundleName.ToLower();

        bool download = true;

        BundleFileInfo bundlefile = new BundleFileInfo();
        bundleInfos.TryGetValue(BundleName, out bundlefile);

        if (bundlefile != null)
        {
            string filepath = SavePath + TargetName + "/" + bundlefile.DirectoryName + "/" + bundlefile.BundleName + bundlefile.BundleExtension;
            if (File.Exists(filepath))
            {
                string localmd5 = FileMD5Helper.GenerateFileMD5(filepath);
                if (string.Equals(bundlefile.MD5, localmd5))
                    download = false;
            }
        }
        else
        {
            Debug.Log("Not " + BundleName + " AssetBundle!");
        }

        if(download)
            Debug.Log("HAVE TO DOWNLOAD BundleName=" + BundleName);

        return download;
    }

    /// <summary>
    /// Starts a background WebClient download of one listed bundle; callback runs when WebClient
    /// reports completion. For an unknown name nothing is started and callback is never invoked.
    /// </summary>
    public void DownloadAssetBundleAsync(string BundleName, System.Action<object,AsyncCompletedEventArgs> callback)
    {
        Debug.Log("DownloadAssetBundleAsync:" + BundleName);

        BundleName = BundleName.ToLower();

        string FilePath = string.Empty;
        // This local shadows the SavePath field, which is why the field is read through
        // this.SavePath below.
        string SavePath = string.Empty;

        BundleFileInfo bundlefile = new BundleFileInfo();
        bundleInfos.TryGetValue(BundleName, out bundlefile);

        if (bundlefile != null)
        {
            FilePath = ServerUrl + PatchTargetName + "/" + bundlefile.DirectoryName + "/" + bundlefile.BundleName + bundlefile.BundleExtension;
            SavePath = this.SavePath + TargetName + "/" + bundlefile.DirectoryName + "/" + bundlefile.BundleName + bundlefile.BundleExtension;

            IOTools.EnsureDirectoryExists(SavePath);

            WebClient wcFileDownLoad = new WebClient();
            wcFileDownLoad.DownloadFileCompleted += new AsyncCompletedEventHandler(callback);
            wcFileDownLoad.DownloadFileAsync(new Uri(FilePath), SavePath);

            iOSSetNoBackupFlag(SavePath);
        }
        else
        {
            Debug.Log("Not " + BundleName + " AssetBundle!");
        }

    }

    /// <summary>
    /// Blocking download of one listed bundle. Returns true once WebClient finishes without a
    /// WebException; unknown names return false. Unlike the queued chains, it writes no patch-log
    /// entry.
    /// </summary>
    public bool DownloadAssetBundle(string BundleName)
    {
        bool Ret = false;

        Debug.Log("DownloadAssetBundle:" + BundleName);

        BundleName = BundleName.ToLower();

        string FilePath = string.Empty;
        string SavePath = string.Empty;

        BundleFileInfo bundlefile = new BundleFileInfo();
        bundleInfos.TryGetValue(BundleName, out bundlefile);

        if (bundlefile != null)
        {
            try
            {
                FilePath = ServerUrl + PatchTargetName + "/" + bundlefile.DirectoryName + "/" + bundlefile.BundleName + bundlefile.BundleExtension;
                SavePath = this.SavePath + TargetName + "/" + bundlefile.DirectoryName + "/" + bundlefile.BundleName + bundlefile.BundleExtension;

                IOTools.EnsureDirectoryExists(SavePath);

                WebClient wcFileDownLoad = new WebClient();
                wcFileDownLoad.DownloadFile(FilePath, SavePath);

                iOSSetNoBackupFlag(SavePath);

                Ret = true;
            }
            catch (WebException ex)
            {
                Debug.LogError("DownloadAssetBundle:" + ex.ToString());
            }
            
        }
        else
        {
            Debug.Log("Not " + BundleName + " AssetBundle!");
        }

        return Ret;
    }

    void iOSSetNoBackupFlag(string path)
    {
    }

    #endregion
}
