/*
 * Plays the break-items mini-game through GameRun.SeededShows, which replays commands against a
 * save and returns the screens it shows. Tests index those screens from the end and read labels
 * with TextOf and saved values with Int or Str. Save prepares a player at a given level, and
 * FromBoard is the shared route from the board into a running level. hold and release press and
 * lift the hammer, and Percent reads the level's progress.
 */
using Xunit;

namespace Game.Tests;

/// The break-items mini-game: a level played to a win, a failure revived, a restart, through the start's scene.
public class MiniGameTests : GameTest
{
    const string Play = "Canvas/PlayView/";
    const string Failed = "GameFailedPopup(Clone)/Panel/";
    const string Win = "GameWinPopup(Clone)/Panel/";

    /// A player past the tutorial on the board at `level` (level 3 has a sturdy and two firm obstacles).
    static string Save(int level, int? hearts = null) =>
        GameRun.NewSave(GameRun.Merge(new { CurLevelKey = level, CurTutorialStepKey = 5, GamePolicyAgreed = 1 }, hearts == null ? null : new { GameHeartRecordKey = hearts }));

    /// <summary>
    /// Strips the % and parses the rest, so "37%" gives 37. It throws if the label is missing.
    /// </summary>
    static int Percent(string screen) => int.Parse(GameRun.TextOf(screen, Play + "Top/ProgressTxt").TrimEnd('%'));

    /// From the board: close the day's task window, press Play and let the countdown run out.
    static readonly string[] FromBoard = { "wait 4", "tap CloseBtn", "wait 1", "tap PlayBtn", "wait 4.5" };

    [Fact]
    public void FirstStartPlaysLevelOneToAWinWhoseClaimReturnsToTheBoard()
    {
        // The command list shows ten times, yet s[^11] is the first of those. s[^1] is a screen
        // taken after the final wait, on the board after claiming.
        string save = GameRun.NewSave();
        string[] s = GameRun.SeededShows(save, "wait 4", "show", "tap AgreeBtn", "wait 0.3", "show", "wait 1", "show", "wait 1", "show", "wait 1", "show",
            "wait 1.2", "show", "hold", "wait 2", "show", "release", "wait 1", "show", "wait 3", "show",
            "hold", "wait 25", "show", "tap ReceiveBtn", "wait 3");
        // The countdown waits under the policy popup, which stops the clock, until the player agrees.
        Assert.Contains("GamePolicyPopup", s[^11]);
        Assert.Null(GameRun.TextOf(s[^11], "CountTxt"));
        // Four screens one second apart show the countdown's four steps.
        Assert.Equal(new[] { "准备", "3", "2", "1" }, s[^10..^6].Select(x => GameRun.TextOf(x, "CountDown/UiRoot/CountTxt")));
        Assert.Null(GameRun.TextOf(s[^6], "CountTxt"));
        Assert.Equal("第 1 关", GameRun.TextOf(s[^6], Play + "Top/LevelTxt"));
        Assert.Equal("0", GameRun.TextOf(s[^6], Play + "Left/Glod/Txt"));

        string held = s[^5], released = s[^4], later = s[^3];
        Assert.NotEqual("0", GameRun.TextOf(held, Play + "Left/Glod/Txt"));
        Assert.InRange(Percent(held), 1, 99);
        Assert.DoesNotContain("Speed/Fill fill=0.00", held);
        // Released, the hammer stays up: items pass by unbroken and the speed falls back.
        Assert.Equal(GameRun.TextOf(released, Play + "Left/Glod/Txt"), GameRun.TextOf(later, Play + "Left/Glod/Txt"));
        Assert.Equal(Percent(released), Percent(later));
        Assert.Contains("Speed/Fill fill=0.00", later);

        string won = s[^2];
        Assert.Equal(100, Percent(won));
        Assert.Equal(GameRun.TextOf(won, Play + "Left/Glod/Txt"), GameRun.TextOf(won, Win + "Glod/Txt"));
        string gems = GameRun.TextOf(won, Win + "Gem/Txt");
        Assert.NotEqual("0", gems);
        Assert.Equal(2, GameRun.Int(save, "CurLevelKey"));
        // More than ten items were broken on the way to 100%.
        Assert.True(GameRun.Int(save, "DialyBreakCountSaveKey") > 10);

        string board = s[^1];
        Assert.DoesNotContain("GameWinPopup", board);
        Assert.Equal("第 2 关", GameRun.TextOf(board, "Board/PlayBtn/Txt"));
        Assert.Equal(gems, GameRun.TextOf(board, "TopHUD/Gem/GemTxt"));
        Assert.Equal(int.Parse(gems), GameRun.Int(save, "GameGemRecordKey"));
        // Gold ends above the new save's 10000.
        Assert.True(long.Parse(GameRun.Str(save, "GameGlodRecordKey")) > 10000);
    }

    [Fact]
    public void FirmObstacleFailsTheLevelAndAHeartRevivesItWhereItStood()
    {
        // On level 3, holding for 5.5 s reaches a firm obstacle. s[^3] is the failure, s[^2] is
        // just after reviving, and s[^1] is after another second of holding.
        string save = Save(3);
        string[] s = GameRun.SeededShows(save, FromBoard.Concat(new[] { "hold", "wait 5.5", "release", "show", "tap RevivalBtn", "wait 0.3", "show",
            "wait 4.5", "hold", "wait 1", "release" }).ToArray());
        string failed = s[^3];
        Assert.Contains(Failed + "TitleTxt text=\"挑战失败\"", failed);
        // The revive button offers 3 hearts, and one heart is spent, leaving 2 saved.
        Assert.Equal("3", GameRun.TextOf(failed, Failed + "RevivalBtn/Heart/Txt"));
        Assert.DoesNotContain(Failed + "RevivalBtn/RV", failed);
        Assert.DoesNotContain(Failed + "RestartBtn", failed);
        int stood = Percent(failed);
        Assert.InRange(stood, 1, 99);

        Assert.DoesNotContain("GameFailedPopup", s[^2]);
        Assert.Equal("准备", GameRun.TextOf(s[^2], "CountTxt"));
        Assert.Equal(stood, Percent(s[^2]));
        Assert.Equal(2, GameRun.Int(save, "GameHeartRecordKey"));
        Assert.True(Percent(s[^1]) > stood);
        // A revive continues the same play, so the play count stays 1.
        Assert.Equal(1, GameRun.Int(save, "MiniGamePlayTimeSaveKey"));
    }

    [Fact]
    public void WithoutHeartsTheVideoRevivesAndThePlayViewsVideoButtonAddsTwo()
    {
        string save = Save(3, hearts: 0);
        string[] s = GameRun.SeededShows(save, FromBoard.Concat(new[] { "show", "hold", "wait 5.5", "release", "show", "tap RevivalBtn", "wait 0.3", "show",
            "wait 4.5", "tap HeartRVBtn", "wait 0.5" }).ToArray());
        // s[^4] is the play view before failing, with no hearts.
        Assert.Equal("X0", GameRun.TextOf(s[^4], Play + "Left/Heart/Txt"));
        // The popup chose its payment when it opened with no hearts: the video.
        Assert.Contains(Failed + "RevivalBtn/RV", s[^3]);
        Assert.DoesNotContain(Failed + "RevivalBtn/Heart", s[^3]);
        Assert.DoesNotContain("GameFailedPopup", s[^2]);
        Assert.Equal("准备", GameRun.TextOf(s[^2], "CountTxt"));
        Assert.Equal(Percent(s[^3]), Percent(s[^2]));
        Assert.Equal("X2", GameRun.TextOf(s[^1], Play + "Left/Heart/Txt"));
        Assert.Equal(2, GameRun.Int(save, "GameHeartRecordKey"));
    }

    [Fact]
    public void FailedPopupsRestartButtonOrCountdownStartsTheLevelOver()
    {
        string save = Save(3);
        string[] s = GameRun.SeededShows(save, FromBoard.Concat(new[] { "hold", "wait 5.5", "release", "wait 2.5", "show", "tap RestartBtn", "wait 0.3", "show",
            "wait 4.5", "hold", "wait 5.5", "release", "wait 5.5" }).ToArray());
        // The first restart is the button. The second comes from the failed popup left alone for
        // 5.5 s. Both restart level 3 from 0% with 0 gold.
        Assert.Contains(Failed + "RestartBtn", s[^3]);
        foreach (string restarted in new[] { s[^2], s[^1] })
        {
            Assert.DoesNotContain("GameFailedPopup", restarted);
            Assert.NotNull(GameRun.TextOf(restarted, "CountTxt"));
            Assert.Equal(0, Percent(restarted));
            Assert.Equal("0", GameRun.TextOf(restarted, Play + "Left/Glod/Txt"));
            Assert.Equal("第 3 关", GameRun.TextOf(restarted, Play + "Top/LevelTxt"));
        }
        // Three plays: the first one plus two restarts. The level stays 3.
        Assert.Equal(3, GameRun.Int(save, "MiniGamePlayTimeSaveKey"));
        Assert.Equal(3, GameRun.Int(save, "CurLevelKey"));
    }

    [Fact]
    public void LevelPastTheShippedTablesPlaysOnAndTheWinVideoMultipliesTheClaim()
    {
        // Level 6 still plays to a win. s[^3] is the win popup, s[^2] is after the video, and
        // s[^1] is back on the board.
        string save = Save(6);
        string[] s = GameRun.SeededShows(save, FromBoard.Concat(new[] { "hold", "wait 25", "release", "show", "tap RVBtn", "wait 2.5", "show",
            "tap BgBtn", "wait 3" }).ToArray());
        Assert.Equal("第 6 关", GameRun.TextOf(s[^3], Play + "Top/LevelTxt"));
        int gems = int.Parse(GameRun.TextOf(s[^3], Win + "Gem/Txt"));
        Assert.True(gems > 0);
        // The video's multiplier is between 2 and 10. It multiplies the gems shown and saved, and
        // the claim button is gone.
        int times = int.Parse(GameRun.TextOf(s[^2], Win + "Final/Multip/Txt"));
        Assert.InRange(times, 2, 10);
        Assert.Equal((gems * times).ToString(), GameRun.TextOf(s[^2], Win + "Final/Gem/Txt"));
        Assert.DoesNotContain(Win + "ReceiveBtn", s[^2]);
        Assert.Equal(gems * times, GameRun.Int(save, "GameGemRecordKey"));
        // The gold is multiplied too (the board earns nothing while the mini-game is shown).
        long gold = long.Parse(GameRun.Str(save, "GameGlodRecordKey")) - 10000;
        // Gold won is the saved gold minus the 10000 start, and it must divide evenly by the
        // multiplier.
        Assert.True(gold > 0 && gold % times == 0);
        Assert.Equal(7, GameRun.Int(save, "CurLevelKey"));
        Assert.Equal("第 7 关", GameRun.TextOf(s[^1], "Board/PlayBtn/Txt"));
    }
}
