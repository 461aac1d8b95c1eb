namespace utils
{
    /// <summary>
    /// Holds the namespace that GameHeartRVButton imports; nothing of the game lives here.
    /// </summary>
    internal static class UtilsNamespace
    {
    }
}
