/*
 * Converts a string key to bytes, encrypts and decrypts strings with AES in CBC mode, and reads
 * and writes whole text files; the key and IV are passed in on every call, not kept in the shared
 * instance.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 数据加密（AES）与文件读写
/// </summary>
public class DataHandle
{
    private static DataHandle _instance;

    public static DataHandle Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DataHandle();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 16个字符的密钥转为AES的128位密钥
    /// </summary>
    public byte[] StrKeyToByte(string key)
    {
        // The UTF-8 bytes are taken as they are, so 16 single-byte characters give the 16 bytes of
        // an AES-128 key; any byte length other than 16, 24 or 32 makes setting Aes.Key throw.
        return Encoding.UTF8.GetBytes(key);
    }

    public string EncryptString(string plain, byte[] key, byte[] iv)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            byte[] data = Encoding.UTF8.GetBytes(plain);
            // EncryptCbc pads with PKCS7 by default, iv must be 16 bytes, and the ciphertext comes
            // back as Base64.
            return Convert.ToBase64String(aes.EncryptCbc(data, iv));
        }
    }

    public string DecryptString(string cipher, byte[] key, byte[] iv)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            // Reverses EncryptString with the same key and iv: Base64 decode, CBC decrypt, then
            // UTF-8; input that is not valid Base64 throws FormatException.
            return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(cipher), iv));
        }
    }

    public void CreateFile(string content, string path)
    {
        // Goes through FileUtils, so a missing parent directory is created first.
        FileUtils.WriteAllText(path, content);
    }

    public string LoadFile(string path)
    {
        return File.ReadAllText(path);
    }
}
