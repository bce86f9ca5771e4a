using System.Security.Cryptography;
using System.Text;

/// <summary>
/// AES (CBC, PKCS7) over the save bytes. The key and IV strings are taken as UTF-8 bytes, cut or
/// padded with zeros to 32 and 16 bytes, so any pair of strings gives a valid key and IV.
/// </summary>
public static class AesEncryptTools
{
    public static byte[] AesEncrypt(byte[] data, string key, string iv)
    {
        using (Aes aes = CreateAes(key, iv))
        using (ICryptoTransform encryptor = aes.CreateEncryptor())
        {
            return encryptor.TransformFinalBlock(data, 0, data.Length);
        }
    }

    public static byte[] AesDecrypt(byte[] data, string key, string iv)
    {
        using (Aes aes = CreateAes(key, iv))
        using (ICryptoTransform decryptor = aes.CreateDecryptor())
        {
            return decryptor.TransformFinalBlock(data, 0, data.Length);
        }
    }

    private static Aes CreateAes(string key, string iv)
    {
        Aes aes = Aes.Create();
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;
        aes.Key = FitBytes(key, 32);
        aes.IV = FitBytes(iv, 16);
        return aes;
    }

    private static byte[] FitBytes(string str, int length)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(str);
        System.Array.Resize(ref bytes, length);
        return bytes;
    }
}
