/// <summary>
/// Outcome of dropping one slot's hammer on another.
/// </summary>
public enum ReplaceResult
{
    Error,
    Replace,
    Mixture,
}
