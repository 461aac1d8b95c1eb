/// <summary>
/// Serializable plain data for one task, with the same five fields and types as
/// GameAchievementData.
/// </summary>
[System.Serializable]
public class GameTaskData
{
    public int ID;

    public TaskCategoryType Type;

    public int Condition;

    public int Gem;

    public string Description;
}
