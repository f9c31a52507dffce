/// <summary>
/// Persistent files live under persistentDataPath, Cache files under temporaryCachePath.
/// </summary>
public enum BTFileStorageType
{
    Persistent,
    Cache
}
