/// <summary>
/// Saved as its number; an empty save reads back as 1, which is Category_001.
/// </summary>
public enum ItemCategoryId
{
    Category_001 = 1,
}
