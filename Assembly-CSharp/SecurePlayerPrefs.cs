/*
 * Keeps strings in PlayerPrefs under the MD5 hash of their key, with values encrypted by
 * DESEncryption using a password from the caller. Reads hash the key the same way, so the same key
 * and password must be given when saving and loading.
 */
using UnityEngine;


public static class SecurePlayerPrefs
{
    public static void SetString(string key, string value, string password)
    {
        DESEncryption des = new DESEncryption();
        // The stored key is the uppercase hex MD5 of the plain key, so the plain key is not
        // written to PlayerPrefs.
        string encryptedKey = GenerateMD5(key);
        string encryptedValue = des.Encrypt(value,password);
        PlayerPrefs.SetString(encryptedKey, encryptedValue);
    }

    public static string GetString(string key, string password)
    {
        string encryptedKey = GenerateMD5(key);
        if (PlayerPrefs.HasKey(encryptedKey))
        {
            DESEncryption des = new DESEncryption();
            string encryptedValue = PlayerPrefs.GetString(encryptedKey);
            string decryptedValue;
            des.TryDecrypt(encryptedValue, password, out decryptedValue);
            return decryptedValue;
        }
        else
            return string.Empty;
    }

    public static string GetString(string key, string defaultValue, string password)
    {
        // Checking the hashed key first lets a missing entry return defaultValue instead of the
        // empty string.
        if (HasKey(key))
        {
            return GetString(key, password);
        }
        else
        {
            return defaultValue;
        }
    }

    public static bool HasKey(string key)
    {
        string encryptedKey = GenerateMD5(key);
        bool result = PlayerPrefs.HasKey(encryptedKey);
        return result;
    }

    private static string GenerateMD5(string text)
    {
        System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
        byte[] textBytes = System.Text.Encoding.UTF8.GetBytes(text);
        byte[] hash = md5.ComputeHash(textBytes);
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            // X2 writes each of the 16 hash bytes as two uppercase hex digits, giving 32
            // characters.
            sb.Append(hash[i].ToString("X2"));
        }
        return sb.ToString();
    }
}
