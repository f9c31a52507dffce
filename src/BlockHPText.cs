using TMPro;
using UnityEngine;

/// <summary>
/// Shows the HP of the block above it, which broadcasts OnBlockHPUpdated on every change. A block
/// at zero HP is hidden, and so is its number.
/// </summary>
public class BlockHPText : MonoBehaviour
{
    private void OnBlockHPUpdated(Block block)
    {
        TextMeshPro hpText = GetComponent<TextMeshPro>();
        hpText.text = block.HP.ToString();
        hpText.enabled = block.HP > 0;
    }
}
