namespace Game.Tests;

/// A test class whose tests' folders (GameRun.NewSave) are deleted after each test.
public abstract class GameTest : IDisposable
{
    readonly List<string> m_Folders = GameRun.Folders.Value = new List<string>();

    public void Dispose()
    {
        foreach (string folder in m_Folders) Directory.Delete(folder, true);
    }
}
