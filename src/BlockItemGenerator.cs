using UnityEngine;

public class BlockItemGenerator : ItemGenerator
{
    [SerializeField]
    private GameObject coinAnimPrefab;

    protected override int GetItemType()
    {
        // Item type 2 matches the type set in GetGameItemGeneration.
        return 2;
    }

    public static GameItemGeneration GetGameItemGeneration(int totalColumns, RangeInt valueRange, bool excludeBounds = false)
    {
        return new GameItemGeneration()
        {
            itemType = 2,
            arr = GetRandomRowMap(totalColumns, valueRange, excludeBounds),
        };
    }

    protected override void OnGeneratedGameItem(GameItemGeneration info,
        GameItemGeneration lastItem)
    {
        PieStageGenerate p = info.generatedItem.GetComponent<PieStageGenerate>();
        // Each row value is passed to the stage to build the blocks.
        p.GenerateBlocks(info.arr, coinAnimPrefab);
    }
}
