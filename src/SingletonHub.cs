/*
 * Keeps the first instance as Instance and destroys the whole GameObject of any later copy;
 * OnDestroy clears Instance only when the live instance is destroyed.
 */
using UnityEngine;
/// <summary>
/// 单例模式集线器， 单例模式普通脚本
/// </summary>
public class SingletonHub : MonoBehaviour
{
    public static SingletonHub Instance { get; private set; }
    void Awake()
    {
        if (Instance != null)
        {
            Destroy(this.gameObject);
        }
        else
        {
            Instance = this;
        }
    }
    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
