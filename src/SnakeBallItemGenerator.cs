/*
 * Generator for snake balls. It builds generation records of the snake-ball type and, once an item
 * is spawned, puts it in the first column holding a positive value, using that value. The static
 * helpers make a bare record or records from a random row map of the base class.
 */
using UnityEngine;

public class SnakeBallItemGenerator : ItemGenerator {
    public static GameItemGeneration GetGameItemGeneration() {
        GameItemGeneration gig = new GameItemGeneration();

        gig.itemType = global::ItemType.ITEM_SNAKE_BALL;
        return gig;
    }

    protected override int GetItemType() {
        return global::ItemType.ITEM_SNAKE_BALL;
    }

    protected override void OnGeneratedGameItem(GameItemGeneration info, GameItemGeneration lastItem) {
        SnakeBall gameItemScript = info.generatedItem.GetComponent<SnakeBall>();

        for (int i = 0; i < info.columnValues.Length; i++) {
            // Only the first positive column is used. If none is positive, SetPosition is never
            // called, and the ball keeps its prefab rotation and value.
            if (info.columnValues[i] > 0) {
                gameItemScript.SetPosition(i, info.columnValues[i]);
                break;
            }
        }
    }

    public static GameItemGeneration[] GetGameItemGenerations(int totalColumns, RangeInt valueRange, bool excludeBounds = false) {
        return GetGameItemGenerations(global::ItemType.ITEM_SNAKE_BALL, GetRandomRowMap(totalColumns, valueRange, excludeBounds));
    }
}
