/// <summary>
/// Content of a board slot.
/// </summary>
public enum MixtureToolBtnType
{
    Type_None,
    Type_Tool,
    Type_Gift,
    Type_SuperGift,
}
