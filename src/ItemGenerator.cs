using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places one kind of game item. Instances are children of the generator and are reused once
/// inactive.
/// </summary>
public abstract class ItemGenerator : MonoBehaviour, ItemPool<GameObject>.IsItemAvailable {
    [SerializeField]
    private GameObject itemPrefab;

    private ItemPool<GameObject> pool;
    private GameItemGeneration lastGeneration;

    public int ItemType {
        get { return GetItemType(); }
    }

    protected abstract int GetItemType();

    protected abstract void OnGeneratedGameItem(GameItemGeneration info, GameItemGeneration lastItem);

    void Awake() {
        pool = new ItemPool<GameObject>(1, 16, this);
    }

    public bool IsItemAvailable(GameObject item) {
        return !item.activeSelf;
    }

    /// <summary>
    /// Places the item on the pipe's axis at z; the item turns itself to its column.
    /// </summary>
    public void GenerateItem(GameItemGeneration info, float z) {
        GameObject item = pool.GetAvailableItem(0);
        if (item == null) {
            item = Instantiate(itemPrefab, transform);
            pool.PushNewItemInstance(0, item);
        }
        item.transform.position = new Vector3(0, 0, z);
        item.SetActive(true);
        info.generatedItem = item;
        OnGeneratedGameItem(info, lastGeneration);
        lastGeneration = info;
        item.BroadcastMessage("OnSpawn", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// One value per column drawn from valueRange (end excluded); values below 1 become 0, an empty
    /// column. With excludeBounds the first and last columns stay empty.
    /// </summary>
    public static int[] GetRandomRowMap(int totalColumns, RangeInt valueRange, bool excludeBounds) {
        int[] map = new int[totalColumns];
        int bound = excludeBounds ? 1 : 0;
        for (int i = bound; i < totalColumns - bound; i++) {
            map[i] = Mathf.Max(0, Random.Range(valueRange.start, valueRange.end));
        }
        return map;
    }

    /// <summary>
    /// One generation per positive column of rowMap, holding only that column's value.
    /// </summary>
    public static GameItemGeneration[] GetGameItemGenerations(int itemType, int[] rowMap) {
        List<GameItemGeneration> generations = new List<GameItemGeneration>();
        for (int i = 0; i < rowMap.Length; i++) {
            if (rowMap[i] > 0) {
                int[] columnValues = new int[rowMap.Length];
                columnValues[i] = rowMap[i];
                generations.Add(new GameItemGeneration() { itemType = itemType, columnValues = columnValues });
            }
        }
        return generations.ToArray();
    }
}
