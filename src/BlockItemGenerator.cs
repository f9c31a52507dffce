/*
 * Generates pie block items. GetGameItemGeneration wraps a random row map in one ITEM_PIE_BLOCK
 * entry, and after spawning, the column values and coin animation prefab go to the item's
 * PieStageGenerate, which builds the blocks.
 */
using UnityEngine;

public class BlockItemGenerator : ItemGenerator
{
    [SerializeField]
    private GameObject coinAnimPrefab;

    protected override int GetItemType()
    {
        return global::ItemType.ITEM_PIE_BLOCK;
    }

    public static GameItemGeneration GetGameItemGeneration(int totalColumns, RangeInt valueRange, bool excludeBounds = false)
    {
        return new GameItemGeneration()
        {
            itemType = global::ItemType.ITEM_PIE_BLOCK,
            columnValues = GetRandomRowMap(totalColumns, valueRange, excludeBounds),
        };
    }

    protected override void OnGeneratedGameItem(GameItemGeneration info,
        GameItemGeneration lastItem)
    {
        PieStageGenerate p = info.generatedItem.GetComponent<PieStageGenerate>();
        p.GenerateBlocks(info.columnValues, coinAnimPrefab);
    }
}
