public enum LevelType
{
    Type_Normal,
    Type_Reward,
}
