/// <summary>
/// Tabs of the task and store popups; None is the default and matches no tab.
/// </summary>
public enum LabelType
{
    None,
    Task_CheckIn,
    Task_Daily,
    Task_Achievement,
    Store_Hammer,
    Store_Shard,
}
