/*
 * Encrypts and decrypts strings with DES, using the UTF-8 bytes of an 8-character key and a fixed
 * IV, and carries ciphertext as Base64 text. The two methods reverse each other when given the
 * same key. When anything inside their try blocks throws, encryption returns its input and
 * decryption returns an empty string.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

public class EncryptHelper
{
    public EncryptHelper()
    {

    }

    /// <summary>
    /// DES加密字符串
    /// </summary>
    /// <param name="EncryptString">待加密的字符串</param>
    /// <param name="EncryptKey">加密密钥,要求为8位</param>
    /// <returns>加密成功返回加密后的字符串，失败返回源串</returns>
    public static string DESEncrypt(string EncryptString, string EncryptKey)
    {
        // This check runs outside the try, so a wrong-length key throws to the caller instead of
        // falling back, and a null key throws NullReferenceException. A key of 8 non-ASCII
        // characters passes here but encodes to more than 8 bytes, so CreateEncryptor fails and
        // the catch returns the plaintext.
        if (EncryptKey.Length != 8) { throw new Exception("密钥必须为8位"); }

        byte[] key1 = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        // Seeded with the input, so the empty catch leaves the original plaintext as the return
        // value.
        string str = EncryptString;
        DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
        try
        {
            byte[] btmp1 = Encoding.UTF8.GetBytes(EncryptString);
            MemoryStream stream2 = new MemoryStream();
            CryptoStream stream = new CryptoStream(stream2, provider.CreateEncryptor(Encoding.UTF8.GetBytes(EncryptKey), key1), CryptoStreamMode.Write);
            stream.Write(btmp1, 0, btmp1.Length);
            // Writes the padded last block. With the default PKCS7 padding, a 5-byte input becomes
            // one 8-byte block, which is 12 Base64 characters. A 16-byte input gets a whole extra
            // pad block: 24 bytes, or 32 characters.
            stream.FlushFinalBlock();
            str = Convert.ToBase64String(stream2.ToArray());
            stream2.Close();
            stream2.Dispose();
            stream.Close();
            stream.Dispose();
        }
        catch
        { }
        finally
        { provider.Clear(); }
        return str;
    }

    /// <summary>
    /// DES解密字符串
    /// </summary>
    /// <param name="DecryptString">待解密的字符串</param>
    /// <param name="DecryptKey">解密密钥,要求为8位,和加密密钥相同</param>
    /// <returns>解密成功返回解密后的字符串，失败返回空串</returns>
    public static string DESDecrypt(string DecryptString, string DecryptKey)
    {
        if (DecryptKey.Length != 8) { throw new Exception("密钥必须为8位"); }

        byte[] key1 = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        string str = string.Empty;
        DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
        try
        {
            // Invalid Base64, a different key or mismatched padding throws here or at
            // FlushFinalBlock, and the empty catch turns it into an empty string.
            byte[] buffer = Convert.FromBase64String(DecryptString);

            MemoryStream strea1 = new MemoryStream();
            CryptoStream stream = new CryptoStream(strea1, provider.CreateDecryptor(Encoding.UTF8.GetBytes(DecryptKey), key1), CryptoStreamMode.Write);
            stream.Write(buffer, 0, buffer.Length);
            stream.FlushFinalBlock();
            str = Encoding.UTF8.GetString(strea1.ToArray());
            strea1.Close();
            strea1.Dispose();
            stream.Close();
            stream.Dispose();
        }
        catch
        { }
        finally
        { provider.Clear(); }
        return str;
    }
}
