/*
 * Both hash methods encode the input as UTF-8, digest it with a fresh algorithm instance that the
 * using block disposes, and turn the digest into text through ToHex.
 */
using System.Text;

/// <summary>
/// SHA digests of a string's UTF-8 bytes as lower-case hex.
/// </summary>
public class SHA
{
    public static string ComputeSHA256Hash(string input)
    {
        using (var sha = System.Security.Cryptography.SHA256.Create())
        {
            return ToHex(sha.ComputeHash(Encoding.UTF8.GetBytes(input)));
        }
    }

    public static string ComputeSHA1Hash(string input)
    {
        using (var sha = System.Security.Cryptography.SHA1.Create())
        {
            return ToHex(sha.ComputeHash(Encoding.UTF8.GetBytes(input)));
        }
    }

    internal static string ToHex(byte[] bytes)
    {
        // The capacity is exact: SHA-256's 32-byte digest gives 64 characters and SHA-1's 20 bytes
        // give 40.
        var sb = new StringBuilder(bytes.Length * 2);
        foreach (var b in bytes)
        {
            // "x2" pads each byte to two lower-case digits, so 10 becomes "0a".
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }
}
