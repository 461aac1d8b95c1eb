/// <summary>
/// Kind of each entry in a level's item sequence (MiniGameGLD.items).
/// </summary>
public enum BreakItemType
{
    Type_Item,
    Type_Treasure,
    Type_NormalObstacle,
    Type_DeathObstacle,
}
