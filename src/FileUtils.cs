/*
 * Thin wrappers around file and MD5 calls: writes create the parent directory first, deletes skip
 * missing files, and hashes come back as lowercase hex.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 文件与MD5工具
/// </summary>
public static class FileUtils
{
    public static void CreateDirectory(string path)
    {
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
    }

    public static string GetMD5HashString(Encoding encoding, string text)
    {
        return GetMD5HashString(encoding.GetBytes(text));
    }

    public static string GetMD5HashString(byte[] data)
    {
        StringBuilder sb = new StringBuilder();
        foreach (byte b in MD5.HashData(data))
        {
            // Two lowercase hex digits per byte, so the 16-byte MD5 becomes 32 characters.
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }

    public static void WriteAllText(string path, string text)
    {
        CreateDirectory(Path.GetDirectoryName(path));
        // Overwrites any existing file at path.
        File.WriteAllText(path, text);
    }

    public static void WriteFileByte(string path, byte[] data)
    {
        CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, data);
    }

    public static void DeleteFile(string path)
    {
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }
}
