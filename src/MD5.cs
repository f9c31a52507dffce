using System.Text;

/// <summary>
/// MD5 digest of a string's UTF-8 bytes as lower-case hex.
/// </summary>
public class MD5
{
    public static string ComputeMD5Hash(string input)
    {
        using (var md5 = System.Security.Cryptography.MD5.Create())
        {
            return SHA.ToHex(md5.ComputeHash(Encoding.UTF8.GetBytes(input)));
        }
    }
}
