using UnityEngine;
using System.IO;

/// <summary>
/// File helpers of the patch.
/// </summary>
public static class IOTools
{
    /// <summary>
    /// Makes sure the folder part of path exists: a path ending in '/' is a folder, any other path
    /// names a file whose folder is created.
    /// </summary>
    public static void EnsureDirectoryExists(string path)
    {
        string dir = Path.GetDirectoryName(path);

        if (string.IsNullOrEmpty(dir))
        {
            return;
        }

        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
    }

    /// <summary>
    /// Deletes the file when it exists.
    /// </summary>
    public static void DeleteFile(string path)
    {
        if (File.Exists(path))
        {
            File.Delete(path);
            Debug.Log("DeleteFile:" + path);
        }
    }
}
