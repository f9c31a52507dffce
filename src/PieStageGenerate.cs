using UnityEngine;

/// <summary>
/// The block row: five Blocks round the pipe, one per road column, in child order.
/// </summary>
public class PieStageGenerate : StageGenerate {
    public void GenerateBlocks(int[] columnValues, GameObject coinAnimPrefab) {
        Block[] blocks = GetComponentsInChildren<Block>(true);
        for (int i = 0; i < blocks.Length && i < columnValues.Length; i++) {
            // A reused row shows its blocks again first; an HP of 0 then hides the block as a gap.
            blocks[i].GetComponent<IBlockSetColor>().BlockSetHidden(false);
            blocks[i].HP = columnValues[i];
            BlockCoin coin = blocks[i].GetComponentInChildren<BlockCoin>(true);
            if (coin != null) {
                coin.coinAnimPrefab = coinAnimPrefab;
            }
        }
    }
}
