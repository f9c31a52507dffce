/*
 * Generates black bomb items from a random row map. After an item spawns, its BlackBoom is placed
 * at the first column with a positive value, and that value is used as the visible body count.
 */
using UnityEngine;

public class BlackBoomItemGenerator : ItemGenerator
{
    protected override int GetItemType()
    {
        return global::ItemType.ITEM_BLACK_BOOM;
    }

    public static GameItemGeneration[] GetGameItemGenerations(int totalColumns, RangeInt valueRange, bool excludeBounds = false)
    {
        return GetGameItemGenerations(global::ItemType.ITEM_BLACK_BOOM, GetRandomRowMap(totalColumns, valueRange, excludeBounds));
    }

    protected override void OnGeneratedGameItem(GameItemGeneration info, GameItemGeneration lastItem)
    {
        BlackBoom boom = info.generatedItem.GetComponent<BlackBoom>();
        for (int i = 0; i < info.columnValues.Length; i++)
        {
            if (info.columnValues[i] > 0)
            {
                boom.SetPosition(i, info.columnValues[i]);
                break;
            }
        }
    }
}
