using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays out rows of items along the road (+z): ball rows and bomb rows in turn, and every
/// blockRowInterval-th row a row of blocks. Rows are laid a stretch at a time ahead of the last one.
/// </summary>
public class ItemGeneratorsManager : MonoBehaviour {
    private const int ROAD_COLUMN = 5;

    [SerializeField]
    private ItemGenerator[] generators;
    // Values below 1 leave a column empty (a gap in a block row, no ball, no bomb).
    [SerializeField]
    private RangeIntSerializable blockValueRange = new RangeIntSerializable(0, 16);
    [SerializeField]
    private RangeIntSerializable ballValueRange = new RangeIntSerializable(-10, 16);
    [SerializeField]
    private RangeIntSerializable boomValueRange = new RangeIntSerializable(-2, 4);
    [SerializeField]
    private float firstRowZ = 40;
    [SerializeField]
    private float rowSpacing = 12;
    [SerializeField]
    private int rowsPerStretch = 10;
    [SerializeField]
    private int blockRowInterval = 4;
    [SerializeField]
    private float spawnAheadDistance = 80;

    private Dictionary<int, ItemGenerator> generatorsByType = new Dictionary<int, ItemGenerator>();
    private int rowCount;

    void Awake() {
        foreach (var generator in generators) {
            generatorsByType[generator.ItemType] = generator;
        }
    }

    public void CreateNewGameItems() {
        for (int i = 0; i < rowsPerStretch; i++, rowCount++) {
            GameItemGeneration[] row;
            if (rowCount % blockRowInterval == blockRowInterval - 1) {
                var blocks = BlockItemGenerator.GetGameItemGeneration(ROAD_COLUMN, ToRange(blockValueRange));
                // One column is a gap or a weak block, so every block row can be got through.
                blocks.columnValues[Random.Range(0, ROAD_COLUMN)] = Random.Range(0, 3);
                row = new[] { blocks };
            }
            else if (rowCount % 2 == 0) {
                row = SnakeBallItemGenerator.GetGameItemGenerations(ROAD_COLUMN, ToRange(ballValueRange));
            }
            else {
                // The outer columns stay free of bombs, so a bomb row never closes the road.
                row = BlackBoomItemGenerator.GetGameItemGenerations(ROAD_COLUMN, ToRange(boomValueRange), true);
            }
            foreach (var generation in row) {
                generatorsByType[generation.itemType].GenerateItem(generation, firstRowZ + rowCount * rowSpacing);
            }
        }
    }

    public bool IsNewItemsNeedSpawn(Vector3 position) {
        float lastRowZ = firstRowZ + (rowCount - 1) * rowSpacing;
        return position.z > lastRowZ - spawnAheadDistance;
    }

    /// <summary>
    /// Items behind point.z are deactivated, which frees them for reuse.
    /// </summary>
    public void RecycleGameItems(Vector3 point) {
        foreach (var generator in generators) {
            foreach (Transform item in generator.transform) {
                if (item.position.z < point.z) {
                    item.gameObject.SetActive(false);
                }
            }
        }
    }

    private static RangeInt ToRange(RangeIntSerializable range) {
        return new RangeInt(range.start, range.length);
    }
}
