/*
 * Picks a random index from an array of spawn entries, weighted by priorities that a proxy
 * supplies once at construction.
 */
using UnityEngine;

public class ItemSpawn<T>
{
    public interface ItemSpawnPriority
    {
        int GetPriority(T spawnItem);
    }

    private ItemSpawnPriority proxy;
    private T[] itemSpawnArray;
    private int[] itemPriorities;

    public ItemSpawn(T[] itemSpawnArray,ItemSpawnPriority proxy)
    {
        this.itemSpawnArray = itemSpawnArray;
        this.proxy = proxy;
        InitItemSpawn();
    }

    public int SumPriority
    {
        get; private set;
    }

    void InitItemSpawn()
    {
        // Slot i+1 holds the running sum through entry i, or -1 for a zero weight. Priorities 3,
        // 0, 2 give 0, 3, -1, 5 with SumPriority 5.
        itemPriorities = new int[itemSpawnArray.Length + 1];
        itemPriorities[0] = 0;

        for (int i = 0; i < itemSpawnArray.Length; i++)
        {
            var priority = proxy.GetPriority(itemSpawnArray[i]);
            SumPriority += priority;
            itemPriorities[i + 1] = priority == 0 ? -1 : SumPriority;
        }
    }

    public int GetPrefab()
    {
        // Random.Range with ints excludes the upper bound, so rand runs from 0 to 4 in that
        // example. Values 0 to 2 pick index 0, and 3 and 4 pick index 2. With all weights zero,
        // every slot is skipped and the result is -1.
        int rand = Random.Range(0, SumPriority);

        // Returns the first index whose running sum is above rand (zero weights, -1, are skipped).
        for (int i = 1; i < itemPriorities.Length; i++)
        {
            if (itemPriorities[i] != -1 && rand < itemPriorities[i])
            {
                return i - 1;
            }
        }
        return -1;
    }
}
