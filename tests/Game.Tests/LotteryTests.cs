/*
 * Runs the lottery wheel end to end through GameRun. Save builds a board save, and Play opens the
 * wheel from the board with a seeded random source, replays the given commands and quits. The
 * tests then read screens from the show output and values back from the save. Spin waits out any
 * slice's turn. Prize reduces a prize popup to the label the slice table and the Gems/Coins
 * parsers use.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests;

public class LotteryTests : GameTest
{
    const string Spin = "wait 11.2"; // the longest turn (slice 9) is 5364° at 500°/s, plus 0.2 s

    /// <summary>
    /// Formatted with the invariant culture so the saved date doesn't depend on the test machine's
    /// locale.
    /// </summary>
    static readonly string Yesterday = DateTime.Today.AddDays(-1).ToString(CultureInfo.InvariantCulture);

    /// A board save past the tutorial with best hammer 8, whose last free spin was on `lotteryDate` (yesterday unless given).
    static string Save(object extra = null, string lotteryDate = null) =>
        GameRun.BoardSave(GameRun.Merge(new { CurToolMaxLevelKey = 8 }, extra), new { CurFreeLotteryDateKey = lotteryDate ?? Yesterday });

    /// <summary>
    /// Every run waits 4 s for the board, taps LotteryBtn and waits 0.5 s before the given lines.
    /// It always ends with quit, and returns the exit code and console output.
    /// </summary>
    static (int Code, string Output) Play(string save, int seed, params string[] lines) =>
        GameRun.RunWith(save, GameRun.Seed(seed),
            new[] { "wait 4", "tap LotteryBtn", "wait 0.5" }.Concat(lines).Append("quit").ToArray());

    /// <summary>
    /// Keeps everything from the first lottery popup path to the end of the screen; (?s) lets the
    /// dot cross newlines. That way the board above it is ignored.
    /// </summary>
    static string Popup(string screen) => Regex.Match(screen, @"(?s)GameLotteryPopup\(Clone\)/.*").Value;

    /// The prize a prize popup shows: "hammer N" (its level) or the popup's second line.
    static string Prize(string screen)
    {
        // A hammer prize shows as "Lv.N" in the tool popup. Any other prize uses the item popup's
        // Txt002 line. An empty result means neither popup was shown.
        var tTool = Regex.Match(screen, @"GameLotteryToolPopup\(Clone\)/Panel/NameTxt text=""Lv\.(\d+)");
        if (tTool.Success) return "hammer " + tTool.Groups[1].Value;
        return GameRun.TextOf(screen, "GameLotteryItemPopup(Clone)/Panel/Txt002")?.Trim() ?? "";
    }

    [Fact]
    public void TheWheelShowsTenSlicesAndYesterdaysSaveGetsAFreeSpinAndEightVideosAgain()
    {
        // Yesterday's save has the free spin used and 16 video tickets counted. Opening resets
        // both: one free spin, and the count goes from 16 to 0, which is the full 8 videos at 2
        // each.
        string save = Save(new { CurDateFreeTicketCount = 0, CurDateTicketCountKey = 16 });
        var (code, output) = Play(save, 1, "show");
        Assert.Equal(0, code);
        string screen = GameRun.LastShow(output);
        // Counts wheel items, with the optional [n] index separating same-named entries; ten lines
        // means ten slices.
        Assert.Equal(10, Regex.Matches(screen, @"Panel/Wheel/GameLotteryItem\(Clone\)(\[\d\])?\n").Count);
        // The hammer slices (count -3 and -2 below the best level 8) show those hammers' icons.
        Assert.Contains("img=Tool/hammer_05_btn", screen);
        Assert.Contains("img=Tool/hammer_06_btn", screen);
        Assert.Contains("img=Lottery/gem_01", screen);
        Assert.Contains("RemainTxt text=\"今日剩余次数：8/8\"", screen);
        Assert.Contains("GameLotteryPopup(Clone)/FreeBtn(Clone)", screen);
        Assert.Contains("GameLotteryPopup(Clone)/RVBtn(Clone)", screen);
        Assert.DoesNotContain("NoRVBtn", screen);
        Assert.Equal(1, GameRun.Int(save, "CurDateFreeTicketCount"));
        Assert.Equal(0, GameRun.Int(save, "CurDateTicketCountKey"));
    }

    [Fact]
    public void FreeSpinThenTicketThenSeventyGemsEachPayTheirPrize()
    {
        // One ticket and 100 gems pay for, in turn, the free spin, the ticket and one 70-gem spin.
        string save = Save(new { GemTicketKey = 1, GameGemRecordKey = 100 });
        var (_, output) = Play(save, 1,
            "tap FreeBtn", "tap FreeBtn", Spin, "show", "tap OKBtn", "wait 0.5", "show",
            "tap TicketBtn", "wait 0.5", "show", Spin, "show", "tap OKBtn", "wait 0.5", "show",
            "tap GemBtn", "wait 0.5", "show", Spin, "show", "tap OKBtn", "wait 0.5", "show");
        // Of the last eight screens, 0, 3 and 6 are prize popups. 1, 4 and 7 follow each OK. 2 and
        // 5 follow the Ticket and Gem taps.
        string[] shows = GameRun.Shows(output)[^8..];
        string[] prizes = { Prize(shows[0]), Prize(shows[3]), Prize(shows[6]) };
        Assert.DoesNotContain("", prizes);
        // After the free spin a ticket is asked, then (none left) 70 gems.
        Assert.Contains("GameLotteryPopup(Clone)/TicketBtn(Clone)", shows[1]);
        Assert.Contains("Ticket/Txt text=\"X0\"", shows[2]);
        Assert.Contains("GameLotteryPopup(Clone)/GemBtn(Clone)", shows[4]);
        // During the gem spin the text reads 100 plus the first two prizes' gems minus the 70 just
        // paid.
        Assert.Contains($"GemTxt text=\"{100 + Gems(prizes[0]) + Gems(prizes[1]) - 70}\"", shows[5]);
        foreach (string prize in prizes.Where(p => p.StartsWith("hammer")))
            Assert.Matches($@"Board/Slot\d+/Icon img=Tool/hammer_{int.Parse(prize[7..]):00}\n", shows[^1]);
        Assert.Equal(0, GameRun.Int(save, "GemTicketKey"));
        Assert.Equal(0, GameRun.Int(save, "CurDateFreeTicketCount"));
        // Final gems are 100 − 70 + all gem prizes, which is 30 plus their sum. Gold only has a
        // lower bound, 10000 plus the coin prizes, because the board keeps earning.
        Assert.Equal(30 + prizes.Sum(Gems), GameRun.Int(save, "GameGemRecordKey"));
        Assert.True(decimal.Parse(GameRun.Str(save, "GameGlodRecordKey")) >= 10000 + prizes.Sum(Coins));
    }

    /// <summary>
    /// "宝石x20" gives 20; any other label gives 0.
    /// </summary>
    static int Gems(string prize) => prize.StartsWith("宝石x") ? int.Parse(prize[3..]) : 0;

    /// <summary>
    /// "金币 3.6K" gives 3.6 × 1000 = 3600. Without the K the number stands as is. Other labels give
    /// 0.
    /// </summary>
    static decimal Coins(string prize) => Regex.Match(prize, @"^金币 ([\d.]+)(K?)$") is { Success: true } m
        ? decimal.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) * (m.Groups[2].Value == "K" ? 1000 : 1) : 0;

    [Fact]
    public void AVideoGivesTwoTicketsAndCountsDownTheEight()
    {
        string save = Save();
        // One video after the free spin gives 2 tickets, adds 2 to the day's count and shows 7/8.
        var (_, output) = Play(save, 1, "tap FreeBtn", Spin, "tap OKBtn", "wait 0.5", "tap GameLotteryPopup/RVBtn", "wait 0.5", "show");
        string screen = Popup(GameRun.LastShow(output));
        Assert.Contains("RemainTxt text=\"今日剩余次数：7/8\"", screen);
        Assert.Contains("Ticket/Txt text=\"X2\"", screen);
        Assert.Contains("TicketBtn(Clone)", screen);
        Assert.Equal(2, GameRun.Int(save, "GemTicketKey"));
        Assert.Equal(2, GameRun.Int(save, "CurDateTicketCountKey"));
    }

    [Fact]
    public void TheEighthVideoEndsTheDaysVideosAndShortGemsGiveTheTip()
    {
        // Today's save, no free spin, 14 counted (7 videos) and 69 gems. The gem tap shows the
        // short-of-gems tip and spends nothing. The eighth video brings the count to 16 and
        // tickets to 2, and NoRVBtn replaces RVBtn.
        string save = Save(new { CurDateFreeTicketCount = 0, CurDateTicketCountKey = 14, GameGemRecordKey = 69 }, DateTime.Today.ToString(CultureInfo.InvariantCulture));
        var (_, output) = Play(save, 1, "tap GemBtn", "wait 0.5", "show", "tap GameLotteryPopup/RVBtn", "wait 0.5", "show");
        string[] shows = GameRun.Shows(output);
        Assert.Contains("GameTipPopup(Clone) text=\"宝石不足！\"", shows[^2]);
        string screen = Popup(shows[^1]);
        Assert.Contains("RemainTxt text=\"今日剩余次数：0/8\"", screen);
        Assert.Contains("NoRVBtn(Clone)", screen);
        Assert.DoesNotContain("/RVBtn(Clone)", screen);
        Assert.Equal(69, GameRun.Int(save, "GameGemRecordKey"));
        Assert.Equal(2, GameRun.Int(save, "GemTicketKey"));
        Assert.Equal(16, GameRun.Int(save, "CurDateTicketCountKey"));
    }

    [Fact]
    public void OverManySpinsTheSlicesComeUpByTheirWeights()
    {
        // A full board of twelve level-1 hammers earns 60 gold a second and takes no hammer prize, so each slice
        // shows its own prize.
        var ints = new Dictionary<string, int> { ["GemTicketKey"] = 100 };
        for (int i = 0; i < 12; i++) ints[$"CurToolViewLeve{i}lKey"] = 1;
        string save = Save(ints, DateTime.Today.ToString(CultureInfo.InvariantCulture));
        const int spins = 100;
        var lines = new List<string>();
        for (int i = 0; i < spins / 2; i++) lines.AddRange(new[] { "tap TicketBtn", Spin, "show", "tap OKBtn" });
        // Two runs of fifty, on other seeds, keep each run short.
        var screens = new[] { 7, 8 }.SelectMany(seed => GameRun.Shows(Play(save, seed, lines.ToArray()).Output)[^(spins / 2)..]);
        string[] slices = { "金币 3.6K", "宝石x10", "hammer 5", "金币产出速度x2，持续120秒", "金币 7.2K", "宝石x20", "hammer 6", "金币 18K", "金币产出速度x2，持续300秒", "宝石x50" };
        int[] weights = { 2000, 1500, 1200, 1000, 1300, 800, 700, 700, 500, 300 };
        var counts = new int[10];
        foreach (string screen in screens)
        {
            int slice = Array.IndexOf(slices, Prize(screen));
            Assert.True(slice >= 0, Prize(screen));
            counts[slice]++;
        }
        double chi2 = 0;
        // Expected count is spins × weight / 10000, and the weights add up to 10000. For example
        // the first slice expects 100 × 2000 / 10000 = 20.
        for (int i = 0; i < 10; i++) chi2 += Math.Pow(counts[i] - spins * weights[i] / 10000.0, 2) / (spins * weights[i] / 10000.0);
        Assert.True(chi2 < 21.67, $"chi2 {chi2:0.0} counts {string.Join(",", counts)}"); // 1 % with 9 degrees of freedom
        // 100 tickets less 100 spins leaves 0.
        Assert.Equal(100 - spins, GameRun.Int(save, "GemTicketKey"));
        // Slices 3 and 8 are the two speed prizes, and either one saves 200.
        if (counts[3] + counts[8] > 0) Assert.Equal(200, GameRun.Int(save, "GlodSpeedSaveKey"));
    }

    [Fact]
    public void AGoldSpeedPrizeShowsOnTheSpeedButton()
    {
        string save = Save();
        // Seed 4's free spin lands on the 120-second ×2 speed prize. The button then shows 200%
        // and 02:00.
        var (_, output) = Play(save, 4, "tap FreeBtn", Spin, "show", "tap OKBtn", "wait 0.5", "show");
        Assert.Equal("金币产出速度x2，持续120秒", Prize(GameRun.Shows(output)[^2]));
        string screen = GameRun.LastShow(output);
        Assert.Contains("Board/SpeedBtn/SpeedObj/SpeedTxt text=\"速度x200%\"", screen);
        Assert.Contains("Board/SpeedBtn/SpeedObj/TimeTxt text=\"02:00\"", screen);
        Assert.Equal(200, GameRun.Int(save, "GlodSpeedSaveKey"));
    }
}
