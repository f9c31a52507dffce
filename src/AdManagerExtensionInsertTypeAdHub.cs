/*
 * Extension method that finds the InsertTypeAdHub component on the AdManager's GameObject. It
 * returns null for a null manager or a missing component.
 */
using UnityEngine;


public static class AdManagerExtensionInsertTypeAdHub 
{
    /// <summary>
    /// 获取绑定在指定管理对象上的插入视频广告管理对象。
    /// </summary>
    /// <param name="admanager">广告管理对象。</param>
    /// <returns>插入式广告管理对象。</returns>
    public static InsertTypeAdHub GetInsertTypeAdHub(this AdManager admanager)
    {
        if(admanager == null)
        {
            return null;
        }
        return admanager.GetComponent<InsertTypeAdHub>();
    }
}
