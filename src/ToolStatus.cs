/// <summary>
/// Three states of a tool: None, Breaking and Shakeing.
/// </summary>
public enum ToolStatus
{
    None,
    Breaking,
    Shakeing,
}
