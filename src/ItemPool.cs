/*
 * Groups items of type T into one list per prefab index and hands out the first item in a list
 * that a caller-supplied proxy reports as available. When GetAvailableItem finds none, callers add
 * new instances themselves with PushNewItemInstance.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemPool<T>
{
    public interface IsItemAvailable
    {
        bool IsItemAvailable(T item);
    }

    private List<T>[] items;
    private IsItemAvailable itemAvailableProxy;


    public ItemPool(int prefabs,int initCapacity, IsItemAvailable proxy)
    {
        itemAvailableProxy = proxy;
        InitItems(prefabs, initCapacity);
    }

    public List<T>[] Items
    {
        get { return items;}
    }

    void InitItems(int prefabs,int initCapacity)
    {
        items = new List<T>[prefabs];
        for(int i =0;i<prefabs;i++)
        {
            items[i] = new List<T>(initCapacity);
        }
    }

    public T GetAvailableItem(int prefab)
    {
        for(int i =0;i<items[prefab].Count; i++)
        {
            var item = items[prefab][i];

            if(itemAvailableProxy.IsItemAvailable(item))
            {
                return item;
            }
        }
        // When no item is available this yields default(T), which is null for reference types.
        return default(T);
    }

    public void PushNewItemInstance(int prefab, T item)
    {
        items[prefab].Add(item);
    }
}
