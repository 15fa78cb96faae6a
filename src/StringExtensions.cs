/*
 * Converts text to Base64 of its UTF-8 bytes and back, and logs a message in a rich-text colour
 * tag.
 */
using System;
using System.Text;
using UnityEngine;

public static class StringExtensions
{
    /// <summary>
    /// Base64 of the text's UTF-8 bytes.
    /// </summary>
    public static string EncryptToBase64(this string text)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
    }

    public static string DecryptFromBase64ToString(this string text)
    {
        return Encoding.UTF8.GetString(Convert.FromBase64String(text));
    }

    public static void LogEditor(this string message, Color color)
    {
        Color32 c = color;
        // The tag takes the 8-bit channels, so pure red (1, 0, 0) writes <color=#FF0000>.
        Debug.Log(string.Format("<color=#{0:X2}{1:X2}{2:X2}>{3}</color>", c.r, c.g, c.b, message));
    }
}
