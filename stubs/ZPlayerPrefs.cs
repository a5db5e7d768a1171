// Stand-in for ZPlayerPrefs, third-party code that can't be had: a small working replacement that keeps
// values in PlayerPrefs, encrypted (AES) with a key made from the keys given to Init when the secure
// flag is set.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class ZPlayerPrefs
{
    private static byte[] s_key;

    public static void Init(string[] keys)
    {
        s_key = SHA256.HashData(Encoding.UTF8.GetBytes(string.Join("\n", keys ?? new string[0])));
    }

    public static int GetInt(string key, int defaultValue, bool secure)
    {
        if (!secure)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }
        int value;
        return PlayerPrefs.HasKey(key) && int.TryParse(Decrypt(PlayerPrefs.GetString(key)), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
    }

    public static void SetInt(string key, int value, bool secure)
    {
        if (secure)
        {
            PlayerPrefs.SetString(key, Encrypt(value.ToString(CultureInfo.InvariantCulture)));
        }
        else
        {
            PlayerPrefs.SetInt(key, value);
        }
    }

    private static Aes CreateAes()
    {
        if (s_key == null)
        {
            Init(null);
        }
        Aes aes = Aes.Create();
        aes.Key = s_key;
        return aes;
    }

    private static string Encrypt(string text)
    {
        using (Aes aes = CreateAes())
        {
            byte[] iv = RandomNumberGenerator.GetBytes(16);
            byte[] data = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), iv);
            return Convert.ToBase64String(iv) + ":" + Convert.ToBase64String(data);
        }
    }

    // A value written under other keys, or not encrypted, reads as nothing.
    private static string Decrypt(string text)
    {
        try
        {
            string[] parts = text.Split(':');
            using (Aes aes = CreateAes())
            {
                return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(parts[1]), Convert.FromBase64String(parts[0])));
            }
        }
        catch (Exception)
        {
            return null;
        }
    }
}
