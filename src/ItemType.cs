/// <summary>
/// Integer codes for item kinds; zero marks an empty slot.
/// </summary>
public class ItemType
{
    public const int ITEM_EMPTY = 0;
    public const int ITEM_SNAKE_BALL = 1;
    public const int ITEM_PIE_BLOCK = 2;
    public const int ITEM_BLACK_BOOM = 3;
}
