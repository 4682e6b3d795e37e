using UnityEngine;
using System;
using System.IO;
using SharpCompress.Compressors.LZMA;

/// <summary>
/// LZMA of the served bundles, in the LZMA-alone layout: 5 property bytes, the 8-byte little-endian
/// size of the data once decompressed (-1 when unknown), then the compressed data.
/// </summary>
public static class LZMAHelper
{
    private const int PropertiesSize = 5;

    /// <summary>
    /// Decompresses the stream from its current position into the file at outPath, creating its
    /// folder. Runs on a worker thread, where an exception would end the program: a broken stream
    /// is logged and its partial file removed.
    /// </summary>
    public static void DecompressFileLZMA(MemoryStream input, string outPath)
    {
        byte[] properties = new byte[PropertiesSize];
        byte[] sizeBytes = new byte[8];

        if (input.Read(properties, 0, PropertiesSize) != PropertiesSize || input.Read(sizeBytes, 0, 8) != 8)
        {
            Debug.LogError("DecompressFileLZMA: the data is shorter than its header - " + outPath);
            return;
        }

        long outSize = 0;
        for (int i = 0; i < 8; i++)
        {
            outSize |= ((long)sizeBytes[i]) << (8 * i);
        }

        IOTools.EnsureDirectoryExists(outPath);

        try
        {
            using (LzmaStream lzma = new LzmaStream(properties, input, input.Length - input.Position, outSize))
            using (FileStream output = new FileStream(outPath, FileMode.Create))
            {
                lzma.CopyTo(output);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("DecompressFileLZMA:" + outPath + "\n" + ex.Message);
            IOTools.DeleteFile(outPath);
        }
    }
}
