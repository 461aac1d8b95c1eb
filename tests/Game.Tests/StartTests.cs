/*
 * Checks the game's first moments: the loading splash and bar, the policy popup on a new save,
 * what agreeing and refusing do, and the board that a level-2 save opens on. Each test runs the
 * game on its own save and reads the exit code, the log and the last scene dump.
 */
using Xunit;

namespace Game.Tests;

public class StartTests : GameTest
{
    [Fact]
    public void FirstStartShowsTheLoadingThenLevelOneUnderThePolicy()
    {
        string save = GameRun.NewSave();
        var (code, output) = GameRun.Run(save, "wait 4", "show", "quit");
        Assert.Equal(0, code);
        Assert.Contains("Canvas/Splash", output);
        // The bar fill appears while loading, so this check searches the whole output rather than
        // the last dump.
        Assert.Contains("Canvas/Bar/Fill fill=", output);
        string screen = GameRun.LastShow(output);
        Assert.Contains("GamePolicyPopup", screen);
        // A new player starts in the mini-game with its hammer, and no board slots are listed.
        Assert.Contains("MiniGame/Hammer", screen);
        Assert.DoesNotContain("Board/Slot1", screen);
    }

    [Fact]
    public void AgreeingToThePolicyIsKept()
    {
        string save = GameRun.NewSave();
        var (_, output) = GameRun.Run(save, "wait 4", "tap AgreeBtn", "wait 1", "show", "quit");
        Assert.DoesNotContain("GamePolicyPopup", GameRun.LastShow(output));
        Assert.Equal(1, GameRun.Int(save, "GamePolicyAgreed"));
        (_, output) = GameRun.Run(save, "wait 4", "show", "quit");
        Assert.DoesNotContain("GamePolicyPopup", GameRun.LastShow(output));
    }

    [Fact]
    public void RefusingThePolicyExitsThroughThePlatform()
    {
        string save = GameRun.NewSave();
        var (code, output) = GameRun.Run(save, "wait 4", "tap CancelBtn", "wait 1", "show", "quit");
        Assert.Equal(0, code);
        Assert.Contains("PlatformSdk: exit", output);
        // No frame marker follows the exit line, so no frame ran after the platform exit.
        Assert.DoesNotContain("--- frame", output.Substring(output.IndexOf("PlatformSdk: exit", StringComparison.Ordinal)));
    }

    [Fact]
    public void SecondLevelSaveStartsOnTheBoardWithTheDailyTasks()
    {
        string save = GameRun.NewSave(new { CurLevelKey = 2, GamePolicyAgreed = 1 });
        var (code, output) = GameRun.Run(save, "wait 4", "show", "quit");
        Assert.Equal(0, code);
        string screen = GameRun.LastShow(output);
        // This save sets no gold, and the board shows the 10K start amount.
        Assert.Contains("GlodTxt text=\"10K\"", screen);
        Assert.Contains("GemTxt text=\"0\"", screen);
        Assert.Contains("Board/Slot1/Icon img=Tool/hammer_01", screen);
        Assert.Contains("Board/Slot2/Icon img=Tool/hammer_01", screen);
        Assert.DoesNotContain("Board/Slot3/Icon", screen);
        Assert.Contains("GameTaskPopup", screen);
    }
}
