using UnityEngine;

/// <summary>
/// One item to place: its ItemType, one value per road column, and the object placed for it.
/// </summary>
public class GameItemGeneration {
    public int itemType;
    public int[] columnValues;
    public GameObject generatedItem;
}
