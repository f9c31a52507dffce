using System;
using System.Collections;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Keeps downloaded files at a stable local path per URL. Downloads run on a background task;
/// a coroutine polls them so callbacks run on the main thread.
/// </summary>
public class BTFileManager : MonoBehaviour
{
    static BTFileManager instance;
    static readonly HttpClient httpClient = new HttpClient();

    /// <summary>
    /// Created on first use on a persistent object.
    /// </summary>
    public static BTFileManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("BTFileManager", typeof(BTFileManager)).GetComponent<BTFileManager>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    /// <summary>
    /// The extension of the URL's path without the dot, e.g. "mp4"; empty when there is none.
    /// </summary>
    public static string GetFileTypeOfUrl(string url)
    {
        Uri uri;
        if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out uri))
        {
            return string.Empty;
        }
        return Path.GetExtension(uri.AbsolutePath).TrimStart('.');
    }

    /// <summary>
    /// The file is named by the MD5 of the URL, so one URL always maps to the same path.
    /// </summary>
    public string GetFilePathOfUrl(string url, string fileType, BTFileStorageType storageType)
    {
        string folder = storageType == BTFileStorageType.Cache ? Application.temporaryCachePath : Application.persistentDataPath;
        string fileName = Crypto.Md5Sum(url ?? string.Empty);
        if (!string.IsNullOrEmpty(fileType))
        {
            fileName += "." + fileType;
        }
        return Path.Combine(folder, "BTFiles", fileName);
    }

    /// <summary>
    /// Calls back (success, url, local path). An existing file answers at once unless
    /// overrideFile is set; an empty URL or any failure answers false.
    /// </summary>
    public void DownloadFileOfUrl(string url, string fileType, BTFileStorageType storageType, bool overrideFile, Action<bool, string, string> callback)
    {
        if (string.IsNullOrEmpty(url))
        {
            if (callback != null) callback(false, url, null);
            return;
        }
        string path = GetFilePathOfUrl(url, fileType, storageType);
        if (!overrideFile && File.Exists(path))
        {
            if (callback != null) callback(true, url, path);
            return;
        }
        StartCoroutine(DownloadFile(url, path, callback));
    }

    IEnumerator DownloadFile(string url, string path, Action<bool, string, string> callback)
    {
        Task<byte[]> task = Task.Run(() => httpClient.GetByteArrayAsync(url));
        while (!task.IsCompleted)
        {
            yield return null;
        }
        bool suc = false;
        if (task.Status == TaskStatus.RanToCompletion)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, task.Result);
                suc = true;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
        else
        {
            Debug.LogWarningFormat("BTFileManager: Download Failed {0}: {1}", url, task.Exception == null ? "canceled" : task.Exception.GetBaseException().Message);
        }
        if (callback != null)
        {
            callback(suc, url, path);
        }
    }
}
