using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using LitJson;
using System.Security.Cryptography;

public class FileMD5Helper
{
    /// <summary>
    /// generic function to generate file md5.
    /// If sth is wrong,return an empty string.
    /// </summary>
    public static string GenerateFileMD5(string path)
    {
        // A missing or unreadable file yields no hash rather than throwing.
        if (!File.Exists(path))
        {
            return string.Empty;
        }

        //Open file to get data.
        byte[] bytes = File.ReadAllBytes(path);
        if (bytes == null)
        {
            return string.Empty;
        }

        //MD5
        MD5CryptoServiceProvider md5provider = new MD5CryptoServiceProvider();
        byte[] md5Result = md5provider.ComputeHash(bytes);
        return byteArrayToString(md5Result);
    }

    /// <summary>
    /// convert byte[] to hex string.
    /// </summary>
    private static string byteArrayToString(byte[] arrInput)
    {
        // Capacity is the byte count, half the final length: 16 MD5 bytes become 32 hex
        // characters.
        System.Text.StringBuilder sOutput = new System.Text.StringBuilder(arrInput.Length);
        for (int i = 0; i < arrInput.Length; i++)
        {
            // Two lowercase digits per byte, for example 10 becomes "0a".
            sOutput.Append(arrInput[i].ToString("x2"));
        }
        return sOutput.ToString();
    }
}
