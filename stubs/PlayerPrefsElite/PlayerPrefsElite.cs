// Stand-in for PlayerPrefsElite (Asset Store secure prefs): values kept in UnityEngine.PlayerPrefs, each signed with an HMAC-SHA256 (secure key keys[keyIndex]) under a companion key; a value whose signature does not check out reads as the type's default.
using System;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class PlayerPrefsElite : MonoBehaviour
{
    const string DEF_SIGN_SUFFIX = "#elite";
    static string[] s_Keys = { "" };

    public static void setKeys(string[] keys) => s_Keys = keys;

    public static void SetInt(string key, int value, int keyIndex = 0) { PlayerPrefs.SetInt(key, value); Sign(key, Str(value), keyIndex); }
    public static void SetFloat(string key, float value, int keyIndex = 0) { PlayerPrefs.SetFloat(key, value); Sign(key, Str(value), keyIndex); }
    public static void SetString(string key, string value, int keyIndex = 0) { PlayerPrefs.SetString(key, value); Sign(key, value ?? "", keyIndex); }
    public static void SetBoolean(string key, bool value, int keyIndex = 0) => SetInt(key, value ? 1 : 0, keyIndex);

    public static int GetInt(string key) { int v = PlayerPrefs.GetInt(key); return Signed(key, Str(v)) ? v : 0; }
    public static float GetFloat(string key) { float v = PlayerPrefs.GetFloat(key); return Signed(key, Str(v)) ? v : 0f; }
    public static string GetString(string key) { string v = PlayerPrefs.GetString(key); return Signed(key, v) ? v : ""; }
    public static bool GetBoolean(string key) => GetInt(key) == 1;

    static string Str(IConvertible v) => v.ToString(CultureInfo.InvariantCulture);
    static string Hash(string secret, string key, string value)
    {
        using (var h = new HMACSHA256(Encoding.UTF8.GetBytes(secret)))
            return Convert.ToBase64String(h.ComputeHash(Encoding.UTF8.GetBytes(key + "\n" + value)));
    }
    static void Sign(string key, string value, int keyIndex) => PlayerPrefs.SetString(key + DEF_SIGN_SUFFIX, Hash(s_Keys[keyIndex], key, value));
    // Get has no key index, so any of the secure keys may have signed the value.
    static bool Signed(string key, string value)
    {
        string h = PlayerPrefs.GetString(key + DEF_SIGN_SUFFIX);
        return h != "" && s_Keys.Any(k => Hash(k, key, value) == h);
    }
}
