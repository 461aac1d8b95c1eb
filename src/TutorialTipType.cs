/// <summary>
/// One tip per tutorial step; the saved step number is cast to this type, so the order is the step order.
/// </summary>
public enum TutorialTipType
{
    Type_Buy,
    Type_Mixture,
    Type_Recover,
    Type_Replace,
    Type_StartGame,
}
