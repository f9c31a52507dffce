using UnityEngine;

public class BlackBoomItemGenerator : ItemGenerator
{
    protected override int GetItemType()
    {
        return 3;
    }

    public static GameItemGeneration[] GetGameItemGenerations(int totalColumns, RangeInt valueRange, bool excludeBounds = false)
    {
        // Item type 3 matches GetItemType below.
        return GetGameItemGenerations(3, GetRandomRowMap(totalColumns, valueRange, excludeBounds));
    }

    protected override void OnGeneratedGameItem(GameItemGeneration info, GameItemGeneration lastItem)
    {
        BlackBoom boom = info.generatedItem.GetComponent<BlackBoom>();
        // Only the first column with a positive value places the bomb; that value sets how many
        // bodies show.
        for (int i = 0; i < info.arr.Length; i++)
        {
            if (info.arr[i] > 0)
            {
                boom.SetPosition(i, info.arr[i]);
                break;
            }
        }
    }
}
