/// <summary>
/// 加密类
/// </summary>
public class Crypto
{
    /// <summary>
    /// Returns MD5.ComputeMD5Hash(input) unchanged, or passed through ToUpper when upper is true;
    /// the SHA methods below follow the same pattern.
    /// </summary>
    public static string Md5Sum(string input, bool upper = false)
    {
        if (upper) return  MD5.ComputeMD5Hash(input).ToUpper();
        return MD5.ComputeMD5Hash(input);
    }
    /// <summary>
    /// SHA-256加密返回字符串
    /// </summary>
    /// <param name="input"></param>
    /// <param name="upper"></param>
    /// <returns></returns>
    public static string StringToSHA256(string input, bool upper = false)
    { 
        if (upper) return  SHA.ComputeSHA256Hash(input).ToUpper();
        return SHA.ComputeSHA256Hash(input);
    }

    public static string StringToSHA1(string input, bool upper = false)
    {
        if (upper) return SHA.ComputeSHA1Hash(input).ToUpper();
       return SHA.ComputeSHA1Hash(input);
    }

    /// <summary>
    /// Encoding and decoding are handed wholly to the Base64 helper, with no input checks here.
    /// </summary>
    public static string EncodeBASE64String(string input)
    {
        return Base64.EncodeString(input);
    }

    public static string DecodeBASE64String(string base64Str)
    {
       return Base64.DecodeString(base64Str);
    }
}
