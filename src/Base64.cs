using System;
using System.Text;

/// <summary>
/// Base64 of a string's UTF-8 bytes, and back.
/// </summary>
public class Base64
{
    public static string EncodeString(string input)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(input));
    }

    public static string DecodeString(string base64Str)
    {
        return Encoding.UTF8.GetString(Convert.FromBase64String(base64Str));
    }
}
