/// <summary>
/// How a track item reacts when the hammer hits it.
/// </summary>
public enum ItemType
{
    Fragile,
    Treasure,
    Sturdy,
    Firm,
    Finished,
    Reward,
}
