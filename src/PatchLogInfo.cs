using UnityEngine;

/// <summary>
/// One entry of the patch log: a bundle stored under the save folder and the MD5 it was downloaded
/// with, read and written by AssetBundleManager like BundleFileInfo.
/// </summary>
public class PatchLogInfo
{
    public string BundleName { set; get; }
    public string BundleExtension { set; get; }
    public string DirectoryName { set; get; }
    public string MD5 { set; get; }
}
