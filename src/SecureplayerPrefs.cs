/*
 * Wraps PlayerPrefs so that each key is stored under its MD5 hex and each value as DES text made
 * by DESEncryption with the caller's password. Reading back needs both the same key and the same
 * password.
 */
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class SecurePlayerPrefs
{
    public static void SetString(string key, string value, string password)
    {
        DESEncryption DES = new DESEncryption();
        string keyMD5 = GenerateMD5(key);
        string valueCifrado = DES.Encrypt(value, password);
        PlayerPrefs.SetString(keyMD5, valueCifrado);
    }

    /// <summary>
    /// With two string arguments, the second is the password. An absent key or a failed decryption
    /// returns an empty string.
    /// </summary>
    public static string GetString(string key, string password)
    {
        string keyMD5 = GenerateMD5(key);
        if (PlayerPrefs.HasKey(keyMD5))
        {
            DESEncryption DES = new DESEncryption();
            string valueCifrado = PlayerPrefs.GetString(keyMD5);
            string value;
            // The bool result is not checked. On failure, TryDecrypt leaves value empty, and that
            // empty string is returned.
            DES.TryDecrypt(valueCifrado, password, out value);
            return value;
        }
        else
            return string.Empty;
    }

    /// <summary>
    /// Returns defaultValue only when the key is absent. A key that is present but cannot be
    /// decrypted still returns an empty string.
    /// </summary>
    public static string GetString(string key, string defaultValue, string password)
    {
        if (HasKey(key))
            return GetString(key, password);
        else
            return defaultValue;
    }

    public static bool HasKey(string key)
    {
        string keyMD5 = GenerateMD5(key);
        return PlayerPrefs.HasKey(keyMD5);
    }

    /// <summary>
    /// Returns 32 uppercase hex characters, two per hash byte, so byte 0x0A becomes "0A". The same
    /// key always maps to the same stored name.
    /// </summary>
    private static string GenerateMD5(string text)
    {
        MD5 md5 = MD5.Create();
        byte[] inputBytes = Encoding.UTF8.GetBytes(text);
        byte[] hash = md5.ComputeHash(inputBytes);

        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
            sb.Append(hash[i].ToString("X2"));

        return sb.ToString();
    }
}
