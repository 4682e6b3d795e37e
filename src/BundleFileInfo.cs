/*
 * Holds one entry of the server's JSON bundle list, mapped by property name; BundleName serves as
 * the dictionary key.
 */
using UnityEngine;
using System.Xml.Serialization;
using LitJson;
using System.Security.Cryptography;

public class BundleFileInfo
{
	public string BundleName { set; get; }
    public string BundleExtension { set; get; }
    public string FileName { set; get; }
    public string FileExtension { set; get; }
    public string DirectoryName { set; get; }
    public int Size { set; get; }
    public string MD5 { set; get; }
}
