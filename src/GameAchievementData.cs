/// <summary>
/// Serializable plain data holding one achievement's ID, category type, condition value, gem amount
/// and description text.
/// </summary>
[System.Serializable]
public class GameAchievementData
{
    public int ID;

    public TaskCategoryType Type;

    public int Condition;

    public int Gem;

    public string Description;
}
