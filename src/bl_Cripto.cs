using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The save format's cipher: AES keyed by the SHA-256 of the key, the IV before the data, in Base64.
/// </summary>
public static class bl_Cripto
{
    public static string Encrypt(string text, string key)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
            byte[] data = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV);
            byte[] line = new byte[aes.IV.Length + data.Length];
            aes.IV.CopyTo(line, 0);
            data.CopyTo(line, aes.IV.Length);
            return Convert.ToBase64String(line);
        }
    }

    public static string Decrypt(string text, string key)
    {
        byte[] line = Convert.FromBase64String(text);
        using (Aes aes = Aes.Create())
        {
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
            byte[] iv = line[..16];
            return Encoding.UTF8.GetString(aes.DecryptCbc(line[16..], iv));
        }
    }
}
