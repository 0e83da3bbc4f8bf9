/*
 * Copies bundled resource files into a persistent-data folder and packs or unpacks byte arrays
 * with SharpCompress LZMA. CheckFile runs synchronously. It reads every file in the Resources
 * folder under the app base directory and rewrites the local copy only when it is missing or its
 * MD5 differs. It reports progress after each file, then calls finished. The compressor writes a
 * 13-byte header that the decompressor reads back.
 */
using System;
using System.IO;
using SharpCompress.Compressors.LZMA;
using UnityEngine;

/// <summary>
/// 工程文件管理：启动时检查资源文件（缺失或变化的从安装包拷到 pdPath），LZMA 压缩解压
/// </summary>
public class ProjFileManager
{
    private static ProjFileManager _instance;

    public static ProjFileManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ProjFileManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 资源文件在本机的目录
    /// </summary>
    public string pdPath
    {
        get
        {
            return Application.persistentDataPath + "/ProjFiles";
        }
    }

    /// <summary>
    /// 检查资源文件，progress(当前, 总数, 是否首次安装)，完成后回调 finished
    /// </summary>
    public void CheckFile(Action finished, Action<int, int, bool> progress)
    {
        string source = Path.Combine(AppContext.BaseDirectory, "Resources");
        // Tested before CreateDirectory, so isFirst is true only on a run where the folder did not
        // exist yet.
        bool isFirst = !Directory.Exists(pdPath);
        FileUtils.CreateDirectory(pdPath);
        string[] files = Directory.Exists(source) ? Directory.GetFiles(source) : new string[0];
        for (int i = 0; i < files.Length; i++)
        {
            string target = Path.Combine(pdPath, Path.GetFileName(files[i]));
            byte[] data = File.ReadAllBytes(files[i]);
            if (!File.Exists(target) || FileUtils.GetMD5HashString(File.ReadAllBytes(target)) != FileUtils.GetMD5HashString(data))
            {
                File.WriteAllBytes(target, data);
            }
            // Progress is reported for every file, copied or not; for example, 2 of 5 after the
            // second file.
            progress(i + 1, files.Length, isFirst);
        }
        finished();
    }

    /// <summary>
    /// LZMA 压缩：5字节属性 + 8字节原长度 + 压缩数据
    /// </summary>
    public static byte[] CompressFileLZMAMemory(byte[] data)
    {
        MemoryStream output = new MemoryStream();
        using (MemoryStream body = new MemoryStream())
        {
            LzmaStream encoder = new LzmaStream(LzmaEncoderProperties.Default, false, body);
            encoder.Write(data, 0, data.Length);
            // Closing finishes the encoded stream before body is copied into the output.
            encoder.Close();
            output.Write(encoder.Properties, 0, 5);
            output.Write(BitConverter.GetBytes((long)data.Length), 0, 8);
            body.WriteTo(output);
        }
        return output.ToArray();
    }

    public static byte[] DecompressFileLZMAMemory(byte[] data)
    {
        byte[] properties = new byte[5];
        Array.Copy(data, properties, 5);
        // The header is 5 property bytes followed by an 8-byte length, so the compressed payload
        // starts at offset 13 and runs for data.Length - 13 bytes.
        long length = BitConverter.ToInt64(data, 5);
        using (MemoryStream input = new MemoryStream(data, 13, data.Length - 13))
        using (LzmaStream decoder = new LzmaStream(properties, input, data.Length - 13, length))
        using (MemoryStream output = new MemoryStream())
        {
            decoder.CopyTo(output);
            return output.ToArray();
        }
    }
}
