/// <summary>
/// Saved as its number, counting from item_001 = 1.
/// </summary>
public enum ItemId
{
    item_001 = 1,
    item_002,
    item_003,
    item_004,
}
