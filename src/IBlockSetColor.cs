using UnityEngine;

/// <summary>
/// How a Block shows its HP colour, and hides when its HP is gone.
/// </summary>
public interface IBlockSetColor {
    void BlockSetColor(Color color);
    void BlockSetColorNow(Color color);
    void BlockSetHidden(bool hidden);
}
