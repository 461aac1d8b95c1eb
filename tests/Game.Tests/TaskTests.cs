/*
 * Covers the task window: the check-in, the daily tasks and the achievements. The tests show how a
 * saved check-in day and claim flag decide what opens and what pays, how merges advance task
 * counters, and which red dots show on the tabs and the board. Save builds a player past the
 * tutorial whose check-in date is stored as an invariant-culture string. Screen and SeededShows
 * run a seeded scripted session and return its dumps. Row cuts one task row out of a dump by its
 * description, so assertions see only that row. One test edits prefs.json between runs to move the
 * saved day back.
 */
using System.Globalization;
using Xunit;

namespace Game.Tests;

/// The task window: check-in, daily tasks, achievements and their red dots, played through the start's scene.
public class TaskTests : GameTest
{
    const string Popup = "GameTaskPopup(Clone)/Panel/";
    const string CheckIn = Popup + "CheckIn/GameDialyTaskView(Clone)/";
    /// <summary>
    /// The board's task dot shows while the window has something to claim and goes once it is
    /// claimed.
    /// </summary>
    const string BoardDot = "Board/Bottom/TaskBtn/RedPoint";

    /// A player past the tutorial; `day` is the saved check-in date (null: never opened), `got` whether it was claimed.
    static string Save(DateTime? day, int got = 0, int count = 1, object extra = null) =>
        GameRun.NewSave(GameRun.Merge(new { CurLevelKey = 2, CurTutorialStepKey = 5, GamePolicyAgreed = 1, CurDialyGotStrSaveKey = got, CurDialyCountStrSaveKey = count }, extra),
            day == null ? null : new { CurDialyTimeStrSaveKey = day.Value.ToString(CultureInfo.InvariantCulture) });

    /// <summary>
    /// Returns the last dump of a seeded run.
    /// </summary>
    static string Screen(string save, params string[] lines) => GameRun.SeededShows(save, lines)[^1];

    static string Row(string screen, string description)
    {
        // Finds the first line whose text equals the description, closing quote included, so a
        // 3-merge task does not match the 30-merge one; First throws when no line has the text.
        string line = screen.Split('\n').First(l => l.Contains("text=\"" + description + "\""));
        // Cutting that line at /DescriptionTxt gives the row's path.
        string row = line.Substring(0, line.IndexOf("/DescriptionTxt", StringComparison.Ordinal));
        // Keeps every line under that path, rejoined with newlines.
        return string.Join("\n", screen.Split('\n').Where(l => l.StartsWith(row + "/", StringComparison.Ordinal)));
    }

    [Fact]
    public void NewDayOpensOnTheCheckInWhoseClaimPaysTheDayOnce()
    {
        string save = Save(null);
        // The second ReceiveBtn tap and the RVBtn tap come after the claim; the 10-gem total below
        // shows that day 1 paid once.
        string[] screens = GameRun.SeededShows(save, "wait 4", "show", "tap ReceiveBtn", "tap ReceiveBtn", "tap RVBtn", "wait 3");
        string screen = screens[^2];
        Assert.Contains(Popup + "Tabs/CheckInBtn/Selected", screen);
        Assert.DoesNotContain("DailyBtn/Selected", screen);
        Assert.Contains(Popup + "Tabs/CheckInBtn/RedPoint", screen);
        Assert.Contains(BoardDot, screen);
        // A save that never checked in has day 1 as its current day.
        Assert.Contains(CheckIn + "Day1/CurDay", screen);
        Assert.Contains(CheckIn + "Day7/GemTxt text=\"x 100\"", screen);

        screen = screens[^1];
        Assert.Contains("GemTxt text=\"10\"", screen);
        Assert.Contains(CheckIn + "Day1/Received", screen);
        Assert.Contains(CheckIn + "NoReceive text=", screen);
        Assert.DoesNotContain(CheckIn + "ReceiveBtn", screen);
        Assert.DoesNotContain("CheckInBtn/RedPoint", screen);
        Assert.DoesNotContain(BoardDot, screen);
        // The claim flag is saved as 1.
        Assert.Equal(1, GameRun.Int(save, "CurDialyGotStrSaveKey"));

        // A rerun on the same day: the window no longer opens on its own (^2), and after reopening
        // it, ReceiveBtn leaves gems at 10.
        screens = GameRun.SeededShows(save, "wait 4", "show", "tap TaskBtn", "wait 1", "tap ReceiveBtn", "wait 3");
        Assert.DoesNotContain("GameTaskPopup", screens[^2]);
        Assert.Contains(CheckIn + "NoReceive", screens[^1]);
        Assert.Contains("GemTxt text=\"10\"", screens[^1]);
    }

    [Fact]
    public void NextDayOffersDayTwoAndTheVideoPaysItThreeTimes()
    {
        // Day 1 was claimed yesterday, so today is day 2, and a video claim pays it three times:
        // 60 gems means day 2 is worth 20.
        string save = Save(DateTime.Today.AddDays(-1), got: 1, count: 1);
        string screen = Screen(save, "wait 4", "tap RVBtn", "wait 3");
        Assert.Contains(CheckIn + "Day1/Received", screen);
        Assert.Contains(CheckIn + "Day2/Received", screen);
        Assert.Contains("GemTxt text=\"60\"", screen);
        Assert.Equal(2, GameRun.Int(save, "CurDialyCountStrSaveKey"));
        Assert.Equal(60, GameRun.Int(save, "GameGemRecordKey"));

        // A phone set to German reads the same saved day.
        save = Save(DateTime.Today.AddDays(-1), got: 1, count: 1);
        // Run under a German LANG, the invariant-culture date still reads without an exception and
        // moves the count on to 2.
        var (_, output) = GameRun.RunWith(save, new Dictionary<string, string> { ["LANG"] = "de_DE.UTF-8" }, "wait 4", "quit");
        Assert.DoesNotContain("Exception", output);
        Assert.Equal(2, GameRun.Int(save, "CurDialyCountStrSaveKey"));
    }

    [Fact]
    public void TheStreakMovesOnOnlyAfterAClaimAndWrapsAfterDaySeven()
    {
        // Yesterday's day 3 was left unclaimed, so the streak stays on day 3 instead of moving to
        // 4.
        string save = Save(DateTime.Today.AddDays(-1), got: 0, count: 3);
        string screen = Screen(save, "wait 4");
        Assert.Contains(CheckIn + "Day3/CurDay", screen);
        Assert.Equal(3, GameRun.Int(save, "CurDialyCountStrSaveKey"));

        // Day 7 was claimed yesterday, so today wraps to day 1, which pays 10 gems.
        save = Save(DateTime.Today.AddDays(-1), got: 1, count: 7);
        screen = Screen(save, "wait 4", "tap ReceiveBtn", "wait 3");
        Assert.Equal(1, GameRun.Int(save, "CurDialyCountStrSaveKey"));
        Assert.Contains("GemTxt text=\"10\"", screen);
    }

    [Fact]
    public void MergesFillTheDailyMergeTaskWhichClaimsForGemsAndGoCloses()
    {
        string save = Save(DateTime.Today, got: 1);
        // One merge makes a level 2 and its unlock popup is closed. Two bought level-1 hammers
        // then merge into a second level 2, and that one merges with the first into a level 3,
        // giving three merges in all.
        string[] screens = GameRun.SeededShows(save, "wait 4", "drag Slot1 Slot2", "wait 1", "tap GameUnlockToolPopup/Panel/OKBtn", "wait 1",
            "tap TaskBtn", "wait 1", "tap DailyBtn", "wait 1", "show", "tap CloseBtn", "wait 1",
            "tap BuyBtn", "tap BuyBtn", "drag Slot0 Slot1", "wait 1", "drag Slot1 Slot2", "wait 1", "tap GameUnlockToolPopup/Panel/OKBtn", "wait 1",
            "tap TaskBtn", "wait 1", "tap DailyBtn", "wait 1", "show", "tap ReceiveBtn", "wait 3", "show", "tap GameTaskItemView/GoBtn", "wait 1");
        // Dump ^4 is taken after the first merge, ^3 after all three, ^2 after the claim and ^1
        // after GoBtn.
        string screen = screens[^4];
        Assert.Contains("Achievement/Txt text=\"\"", screen);
        Assert.Contains("ConditionTxt text=\"1/3\"", Row(screen, "合成3次锤子"));
        Assert.DoesNotContain(BoardDot, screen);

        screen = screens[^3];
        Assert.Contains("Achievement/Txt text=\"每日任务完成！\"", screen);
        Assert.Contains(BoardDot, screen);
        Assert.Contains(Popup + "Tabs/DailyBtn/Selected", screen);
        Assert.DoesNotContain("CheckInBtn/Selected", screen);
        Assert.Contains(Popup + "Tabs/DailyBtn/RedPoint", screen);
        string row = Row(screen, "合成3次锤子");
        Assert.Contains("ConditionTxt text=\"3/3\"", row);
        Assert.Contains("/ReceiveBtn", row);
        // The 30-merge task counts the same three merges.
        Assert.Contains("ConditionTxt text=\"3/30\"", Row(screen, "合成30次锤子"));

        screen = screens[^2];
        Assert.Contains("GemTxt text=\"10\"", screen);
        Assert.Contains("/Received", Row(screen, "合成3次锤子"));
        Assert.DoesNotContain("DailyBtn/RedPoint", screen);
        Assert.DoesNotContain(BoardDot, screen);
        // This daily task's saved value reads 2 once it is claimed; the last test shows it at 0 on
        // a new day.
        Assert.Equal(2, GameRun.Int(save, "CurDialyTaskId3SaveKey"));

        // GoBtn on a task row closes the window.
        Assert.DoesNotContain("GameTaskPopup", screens[^1]);

        // The next day it is offered again from 0 and pays again; four level 1 hammers give its three merges.
        var prefs = GameRun.Prefs(save);
        // Moving the saved check-in date back a day makes the next start a new day.
        prefs["string"]["CurDialyTimeStrSaveKey"] = DateTime.Today.AddDays(-1).ToString(CultureInfo.InvariantCulture);
        // Level-1 hammers in slots 0, 1, 3 and 4 give three merges: 0 onto 1, 3 onto 4, then the
        // two level 2s, 1 onto 4.
        foreach (int slot in new[] { 0, 1, 3, 4 }) prefs["int"][$"CurToolViewLeve{slot}lKey"] = 1;
        File.WriteAllText(Path.Combine(save, "prefs.json"), prefs.ToJsonString());
        screens = GameRun.SeededShows(save, "wait 4", "tap DailyBtn", "wait 1", "show", "tap CloseBtn", "wait 1", "drag Slot0 Slot1", "wait 1",
            "drag Slot3 Slot4", "wait 1", "drag Slot1 Slot4", "wait 1", "tap TaskBtn", "wait 1", "tap DailyBtn", "wait 1", "tap ReceiveBtn", "wait 3");
        row = Row(screens[^2], "合成3次锤子");
        Assert.Contains("ConditionTxt text=\"0/3\"", row);
        Assert.Contains("/GoBtn", row);
        Assert.Contains("/Received", Row(screens[^1], "合成3次锤子"));
        // 10 gems from yesterday's claim plus 10 from today's.
        Assert.Equal(20, GameRun.Int(save, "GameGemRecordKey"));
    }

    [Fact]
    public void AnAchievementClaimsForGemsAndOpensTheNextOfItsType()
    {
        // 19 lifetime merges, so one more merge completes the 20-merge achievement.
        string save = Save(DateTime.Today, got: 1, extra: new { GameMixCountSaveKey = 19 });
        string[] screens = GameRun.SeededShows(save, "wait 4", "drag Slot1 Slot2", "wait 1", "tap GameUnlockToolPopup/Panel/OKBtn", "wait 1",
            "tap TaskBtn", "wait 1", "tap AchievementBtn", "wait 1", "show", "tap ReceiveBtn", "wait 3",
            "tap DailyBtn", "tap AchievementBtn", "wait 1");
        string screen = screens[^2];
        Assert.Contains("Achievement/Txt text=\"达成新成就！\"", screen);
        Assert.Contains(Popup + "Tabs/AchievementBtn/RedPoint", screen);
        Assert.Contains(BoardDot, screen);
        string row = Row(screen, "累计合成20次锤子");
        Assert.Contains("ConditionTxt text=\"20/20\"", row);
        Assert.Contains("/ReceiveBtn", row);
        Assert.Contains("/NoStart", Row(screen, "累计合成100次锤子"));

        screen = screens[^1];
        Assert.Contains("GemTxt text=\"20\"", screen);
        // After the claim the 20-merge achievement's value is 2, while the 100-merge one stays 0
        // even though its row now shows progress.
        Assert.Equal(2, GameRun.Int(save, "CurAchievementId6SaveKey"));
        Assert.Equal(0, GameRun.Int(save, "CurAchievementId7SaveKey"));
        Assert.Contains("/Received", Row(screen, "累计合成20次锤子"));
        row = Row(screen, "累计合成100次锤子");
        Assert.Contains("ConditionTxt text=\"0/100\"", row);
        Assert.Contains("/GoBtn", row);
        Assert.DoesNotContain("AchievementBtn/RedPoint", screen);
        // Rows in progress come first and claimed ones last.
        var order = screen.Split('\n').Where(l => l.Contains("/DescriptionTxt")).ToList();
        Assert.Contains("累计通关5次小游戏", order[0]);
        Assert.Contains("累计合成100次锤子", order[1]);
        Assert.Contains("累计合成20次锤子", order[^1]);
    }

    [Fact]
    public void TheNewDayResetKeepsTheTaskConditionsAndLifetimeCounters()
    {
        // Yesterday's daily counters and the lifetime totals are both seeded, so the reset can be
        // told apart from the totals.
        string save = Save(DateTime.Today.AddDays(-1), got: 1, extra: new
        {
            DialyMixCountSaveKey = 2, DialyLevelCountSaveKey = 1, DialyBreakCountSaveKey = 5,
            GameMixCountSaveKey = 7, GameLevelCountSaveKey = 3, GameBreakCountSaveKey = 4,
        });
        string screen = Screen(save, "wait 4", "tap CloseBtn", "wait 1", "drag Slot1 Slot2", "wait 1", "tap GameUnlockToolPopup/Panel/OKBtn", "wait 1",
            "tap TaskBtn", "wait 1", "tap DailyBtn", "wait 1");
        // The daily merge count restarts: today's one merge gives 1/3, where the saved 2 plus 1
        // would have completed it.
        Assert.Contains("ConditionTxt text=\"1/3\"", Row(screen, "合成3次锤子"));
        // The saved daily level count of 1 is cleared too, giving 0/1.
        Assert.Contains("ConditionTxt text=\"0/1\"", Row(screen, "通关1次小游戏"));
        Assert.Contains("/GoBtn", Row(screen, "合成3次锤子"));
        Assert.Equal(0, GameRun.Int(save, "CurDialyTaskId3SaveKey"));
        // Lifetime merges go from 7 to 8 with today's merge, while the level and break totals stay
        // at 3 and 4.
        Assert.Equal(8, GameRun.Int(save, "GameMixCountSaveKey"));
        Assert.Equal(3, GameRun.Int(save, "GameLevelCountSaveKey"));
        Assert.Equal(4, GameRun.Int(save, "GameBreakCountSaveKey"));
    }
}
