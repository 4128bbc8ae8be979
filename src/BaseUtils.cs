using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using SimpleJSON;

public class BaseUtils
{
    /// <summary>
    /// The key of the save file cipher (AES), taken from this phrase.
    /// </summary>
    private const string CRYPT_PHRASE = "spoon_ball_shop_config";

    /// <summary>
    /// Runs action after delay seconds; start it with StartCoroutine.
    /// </summary>
    public static IEnumerator RunAction(float delay, UnityAction action)
    {
        yield return new WaitForSeconds(delay);
        action();
    }

    /// <summary>
    /// Makes sure one object of this name holds a T, so that messages from the Java side find it.
    /// </summary>
    public static void RegisterListener<T>(string name) where T : Component
    {
        GameObject listenerGo = GameObject.Find(name);
        if (listenerGo == null)
        {
            listenerGo = new GameObject(name);
        }
        if (listenerGo.GetComponent<T>() == null)
        {
            listenerGo.AddComponent<T>();
        }
    }

    /// <summary>
    /// The topmost Canvas above rect.
    /// </summary>
    public static Canvas GetRootCanvas(RectTransform rect)
    {
        Canvas root = null;
        for (Transform t = rect; t != null; t = t.parent)
        {
            Canvas canvas = t.GetComponent<Canvas>();
            if (canvas != null)
            {
                root = canvas;
            }
        }
        return root;
    }

    /// <summary>
    /// The rect's screen area, origin bottom left. The root canvas is a screen space overlay, whose
    /// world units are screen points.
    /// </summary>
    public static Rect GetScreenRect(RectTransform rect, Canvas canvas)
    {
        Vector3[] corners = new Vector3[4];
        rect.GetWorldCorners(corners);
        return new Rect(corners[0].x, corners[0].y, corners[2].x - corners[0].x, corners[2].y - corners[0].y);
    }

    public static string[] split(string text, char separator)
    {
        return text.Split(separator);
    }

    /// <summary>
    /// 0 for text that is not a number.
    /// </summary>
    public static int atoi(string text)
    {
        int value;
        int.TryParse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        return value;
    }

    public static float atof(string text)
    {
        float value;
        float.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        return value;
    }

    /// <summary>
    /// "" when the key is missing.
    /// </summary>
    public static string Json_GetString(JSONNode node, string key)
    {
        string value = node[key];
        return value ?? "";
    }

    public static int Json_GetInt(JSONNode node, string key, int defaultValue = 0)
    {
        JSONNode value = node[key];
        return (string)value == null ? defaultValue : value.AsInt;
    }

    /// <summary>
    /// AES with a fresh IV before the cipher text, in Base64.
    /// </summary>
    public static string EncryptString(string text)
    {
        using (Aes aes = CreateAes())
        {
            aes.GenerateIV();
            byte[] data = Encoding.UTF8.GetBytes(text);
            byte[] cipher = aes.EncryptCbc(data, aes.IV);
            byte[] result = new byte[aes.IV.Length + cipher.Length];
            aes.IV.CopyTo(result, 0);
            cipher.CopyTo(result, aes.IV.Length);
            return Convert.ToBase64String(result);
        }
    }

    /// <summary>
    /// Text that EncryptString did not make gives "", which does not parse.
    /// </summary>
    public static string DecryptString(string text)
    {
        try
        {
            byte[] data = Convert.FromBase64String(text);
            using (Aes aes = CreateAes())
            {
                byte[] iv = new byte[16];
                Array.Copy(data, iv, 16);
                return Encoding.UTF8.GetString(aes.DecryptCbc(new ReadOnlySpan<byte>(data, 16, data.Length - 16), iv));
            }
        }
        catch (Exception e) when (e is FormatException || e is CryptographicException || e is ArgumentException)
        {
            return "";
        }
    }

    private static Aes CreateAes()
    {
        Aes aes = Aes.Create();
        aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(CRYPT_PHRASE));
        return aes;
    }
}
