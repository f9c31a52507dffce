namespace BTBase
{
    /// <summary>
    /// The platform binding of the BTBase SDK.
    /// </summary>
    public interface IBTBaseSDKBinding
    {
    }
}
