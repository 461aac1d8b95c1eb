/// <summary>
/// Prize kind of a lottery slice. The hammer prize has two names, ToolLevel and Hummer, for the same value.
/// </summary>
public enum LotteryType
{
    Coin,
    Gem,
    Speed,
    ToolLevel,
    Hummer = ToolLevel,
}
