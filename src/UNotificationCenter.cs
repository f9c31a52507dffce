/*
 * Creates on demand one persistent GameObject carrying UNotificationCenter and
 * UnityMessageReceiver, and exposes it as Instance. Init must run before AddUMessageReceiver,
 * which adds receiver components to that same object; without Init it logs an error and returns
 * null.
 */
using UnityEngine;

public class UNotificationCenter : MonoBehaviour
{
    /// <summary>
    /// 单例模式 需要AddUMessageReceiver<T>();
    /// </summary>
    public static UNotificationCenter Instance { get; private set; }

    public static void Init()
    {
        if (Instance == null)
        {
            Instance = new GameObject("UNotificationCenter", typeof(UNotificationCenter), typeof(UnityMessageReceiver)).GetComponent<UNotificationCenter>();
            DontDestroyOnLoad(Instance.gameObject);
            Debug.Log("UNotificationCenter Inited");
        }
        else
        {
            Debug.Log("UNotificationCenter Was Inited");
        }
    }

    public static T AddUMessageReceiver<T>() where T : MonoBehaviour
    {
        if (Instance != null)
        {
            return Instance.gameObject.AddComponent<T>();
        }
        else
        {
            Debug.LogError("UNotificationCenter Need To Init");
            return null;
        }
    }
}
