using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// AES with the game's own key and IV, Base64 text out. The same text always encrypts the same
/// way, so GameSettings can find a value by the encrypted form of its key.
/// </summary>
public class AESKrypto
{
    private static readonly byte[] key = Encoding.UTF8.GetBytes("p7Rk2wQz9LmX4vTb8NcY1sHd6JfG3aEu");
    private static readonly byte[] iv = Encoding.UTF8.GetBytes("Zq5Wn0Ty3Ub8Vc2X");

    public string Encrypt(string text)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), iv));
        }
    }

    /// <summary>
    /// An empty or undecryptable text gives "", so the Get*Value methods fall back to 0, false
    /// or 0f.
    /// </summary>
    public string Decrypt(string text)
    {
        try
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(text), iv));
            }
        }
        catch (Exception)
        {
            return "";
        }
    }
}
