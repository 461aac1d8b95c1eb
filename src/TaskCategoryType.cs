/// <summary>
/// Counter that a daily task or an achievement watches.
/// </summary>
public enum TaskCategoryType
{
    Task_Level,
    Task_Mix,
    Task_RV,
    Task_Break,
    Task_Gem,
}
