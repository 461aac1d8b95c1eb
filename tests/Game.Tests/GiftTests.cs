using System.Globalization;
using Xunit;

namespace Game.Tests;

/// Gift boxes, the airplane gift, the speed boost, offline earnings and free coins, played on a save past the tutorial.
public class GiftTests : GameTest
{
    /// A GetNumStr amount ("10.23K", "900") as a number.
    private static double Amount(string text) =>
        text.EndsWith("K") ? double.Parse(text[..^1], CultureInfo.InvariantCulture) * 1000 : double.Parse(text, CultureInfo.InvariantCulture);

    private static string Gold(string screen) => GameRun.TextOf(screen, "TopHUD/Glod/GlodTxt");

    [Fact]
    public void APlainBoxArrivesWithin46SecondsAndOpensIntoAHammer()
    {
        // With the best hammer at level 10 a box opens into a hammer of level 1 to 6; seed 3 rolls level 5.
        string save = GameRun.BoardSave(new { CurToolMaxLevelKey = 10 });
        var (_, output) = GameRun.RunWith(save, GameRun.Seed(3),
            "wait 38", "show", "wait 9", "show", "tap Slot0", "wait 1", "show", "quit");
        string[] screens = GameRun.Shows(output);
        Assert.DoesNotContain("img=common_box", screens[^3]);
        Assert.Contains("Board/Slot0/Gift img=common_box", screens[^2]);
        Assert.Single(screens[^2].Split('\n'), l => l.Contains("img=common_box"));
        Assert.Equal("15/秒", GameRun.TextOf(screens[^2], "Board/MinSpeed/Txt"));
        Assert.DoesNotContain("Slot0/Gift", screens[^1]);
        Assert.Contains("Board/Slot0/Icon img=Tool/hammer_05", screens[^1]);
        Assert.DoesNotContain("mixtureEffect", screens[^1]);
        Assert.Equal(5, GameRun.Int(save, "CurToolViewLeve0lKey"));
        // The tool table's 80 a second for level 5 and 5 for each of the two level 1 hammers.
        Assert.Equal("90/秒", GameRun.TextOf(screens[^1], "Board/MinSpeed/Txt"));
    }

    [Fact]
    public void ASuperBoxGivesOneBoxOrFourAfterTheVideoAndTheSurplusWaitsForAFreeSlotAcrossARestart()
    {
        string save = GameRun.BoardSave(new { CurToolViewLeve0lKey = -2, CurToolViewLeve3lKey = -2, CurToolViewLeve4lKey = -2 });
        var (_, output) = GameRun.Run(save, "wait 4", "tap Slot0", "wait 0.5", "show", "tap OpenBtn", "wait 1", "show",
            "tap Slot3", "wait 0.5", "tap RVBtn", "wait 1", "show", "drag Slot1 Slot2", "wait 1", "show", "quit");
        string[] screens = GameRun.Shows(output);
        Assert.Contains("GameSuperGiftPopup(Clone)/Panel/RVBtn", screens[^4]);
        Assert.DoesNotContain("GameSuperGiftPopup", screens[^3]);
        Assert.Contains("Board/Slot0/Gift img=common_box", screens[^3]);
        Assert.Contains("Board/Slot3/Gift img=super_box_002", screens[^3]);
        Assert.Contains("Board/Slot3/Gift img=common_box", screens[^2]);
        // A merge frees slot 1, and a held-back box takes it: of the one box and the video's four, four are left.
        Assert.Contains("Board/Slot1/Gift img=common_box", screens[^1]);
        Assert.Contains("Board/Slot2/Icon img=Tool/hammer_02", screens[^1]);
        Assert.Equal("[1,1,1,1]", GameRun.Str(save, "SavedGiftBoxsKey"));
        Assert.Equal(-1, GameRun.Int(save, "CurToolViewLeve0lKey"));
        Assert.Equal(-1, GameRun.Int(save, "CurToolViewLeve3lKey"));

        // After a restart the last super box's video fills the new sixth slot and adds three to the saved four.
        (_, output) = GameRun.Run(save, "wait 4", "show", "tap Slot4", "wait 0.5", "tap RVBtn", "wait 1", "show",
            "tap Slot0", "tap Slot1", "wait 0.5", "drag Slot0 Slot1", "wait 1", "show", "quit");
        screens = GameRun.Shows(output);
        Assert.Contains("Board/Slot3/Gift img=common_box", screens[^3]);
        Assert.Contains("Board/Slot4/Gift img=super_box_002", screens[^3]);
        Assert.Contains("Board/Slot4/Gift img=common_box", screens[^2]);
        Assert.Contains("Board/Slot5/Gift img=common_box", screens[^2]);
        Assert.Contains("Board/Slot0/Gift img=common_box", screens[^1]);
        Assert.Contains("Board/Slot1/Icon img=Tool/hammer_02", screens[^1]);
        Assert.Equal("[1,1,1,1,1,1]", GameRun.Str(save, "SavedGiftBoxsKey"));
    }

    [Fact]
    public void TheAirplanePaysEachOfItsThreeRewardsForGemsOrAVideoAndFliesAgain()
    {
        var seen = new HashSet<string>();
        for (int seed = 1; seed <= 20 && seen.Count < 3; seed++)
        {
            bool buy = seed % 2 == 1, first = seed == 1;
            string save = GameRun.BoardSave(new { GameGemRecordKey = 100 });
            var lines = new List<string> { "wait 10", "tap Airplane", "wait 0.5", "show", "wait 15.5", "tap Airplane", "wait 0.5", "show",
                buy ? "tap BuyBtn" : "tap RvBtn", "wait 1", "show" };
            // The first run waits for the next flight; the others merge two hammers to free a slot.
            lines.AddRange(first ? new[] { "wait 90", "tap Airplane", "wait 0.5", "show", "quit" } : new[] { "drag Slot1 Slot2", "wait 1", "show", "quit" });
            var (_, output) = GameRun.RunWith(save, GameRun.Seed(seed), lines.ToArray());
            string[] screens = GameRun.Shows(output);
            string idle = screens[^4], popup = screens[^3], paid = screens[^2], last = screens[^1];
            // Before its flight the plane takes no taps; in flight a tap opens the popup.
            Assert.DoesNotContain("GameAirplanePopup", idle);
            Assert.Contains("GameAirplanePopup(Clone)/Panel/BuyBtn/GemCostTxt text=\"70\"", popup);
            Assert.DoesNotContain("Board/Airplane", popup);
            Assert.DoesNotContain("GameAirplanePopup", paid);
            Assert.Equal(buy ? 30 : 100, GameRun.Int(save, "GameGemRecordKey"));
            if (popup.Contains("Panel/Icon img=super_box"))
            {
                // Five hammers: three free slots take three, two are held back until a merge frees a slot.
                foreach (string slot in new[] { "Slot0", "Slot3", "Slot4" }) Assert.Contains("Board/" + slot + "/Icon img=Tool/hammer_01", paid);
                if (!first) Assert.Contains("Board/Slot1/Icon img=Tool/hammer_01", last);
                Assert.Equal(first ? "[1,1]" : "[1]", GameRun.Str(save, "SavedGiftHummerKey"));
                seen.Add("box");
            }
            else if (popup.Contains("Panel/Icon img=offline_award"))
            {
                // 90 × the board's 10 gold a second.
                Assert.Contains("900", GameRun.TextOf(popup, "Panel/TipTxt"));
                double gain = Amount(Gold(paid)) - Amount(Gold(popup));
                Assert.InRange(gain, 890, 970);
                seen.Add("gold");
            }
            else
            {
                Assert.Contains("Panel/Icon img=accelerate_icon", popup);
                Assert.Matches("^0(3:00|2:5[89])$", GameRun.TextOf(paid, "SpeedBtn/SpeedObj/TimeTxt"));
                Assert.Equal(200, GameRun.Int(save, "GlodSpeedSaveKey"));
                seen.Add("speed");
            }
            if (first) Assert.Contains("GameAirplanePopup(Clone)/Panel/Icon", last);
        }
        Assert.Equal(3, seen.Count);

        // A flight that nobody taps ends after 8 s; the next comes 90 s later.
        var (_, missed) = GameRun.Run(GameRun.BoardSave(), "wait 33", "tap Airplane", "wait 0.5", "show", "wait 90", "tap Airplane", "wait 0.5", "show", "quit");
        string[] after = GameRun.Shows(missed);
        Assert.DoesNotContain("GameAirplanePopup", after[^2]);
        Assert.Contains("GameAirplanePopup(Clone)/Panel/Icon", after[^1]);
    }

    [Fact]
    public void TheSpeedBoostCountsDownOnScreenAcrossARestartAndThenEnds()
    {
        string save = GameRun.BoardSave(new { GlodSpeedSaveKey = 200, GlodIncomeSaveKey = 150 }, null, new { GlodSpeedTimeSaveKey = 10f });
        var (_, output) = GameRun.Run(save, "wait 4", "show", "wait 3", "show", "quit");
        string[] screens = GameRun.Shows(output);
        Assert.Equal("00:10", GameRun.TextOf(screens[^2], "SpeedBtn/SpeedObj/TimeTxt"));
        Assert.Equal("00:07", GameRun.TextOf(screens[^1], "SpeedBtn/SpeedObj/TimeTxt"));
        Assert.Equal("20/秒", GameRun.TextOf(screens[^1], "Board/MinSpeed/Txt"));

        (_, output) = GameRun.Run(save, "wait 4", "show", "wait 8", "show", "quit");
        screens = GameRun.Shows(output);
        Assert.Equal("00:07", GameRun.TextOf(screens[^2], "SpeedBtn/SpeedObj/TimeTxt"));
        Assert.DoesNotContain("SpeedBtn/SpeedObj", screens[^1]);
        Assert.Equal("10/秒", GameRun.TextOf(screens[^1], "Board/MinSpeed/Txt"));
        Assert.Equal("收益x150%", GameRun.TextOf(screens[^1], "Board/Income/Txt"));
        Assert.Equal(100, GameRun.Int(save, "GlodSpeedSaveKey"));
    }

    [Fact]
    public void AnHourAwayPaysHalfAnHourOfEarningsOnCloseDoubleForGemsOrTheVideosMultiple()
    {
        string save = GameRun.BoardSave(new { GameGemRecordKey = 100 },
            new { OfflineTimeSaveKey = DateTime.UtcNow.AddHours(-1).ToString(CultureInfo.InvariantCulture), GameGlodRecordKey = "0" });
        var (_, output) = GameRun.Run(save, "wait 4", "show", "tap CloseBtn", "wait 3", "resume", "wait 1", "show",
            "tap PlayBtn", "wait 6", "resume", "wait 1", "show", "tap GemBtn", "wait 3",
            "resume", "wait 1", "tap RvBtn", "wait 2.2", "show", "wait 3", "show",
            "pause", "resume", "wait 1", "show", "quit");
        string[] screens = GameRun.Shows(output);
        // Start: 60 min × 10 gold a second / 2.
        Assert.Equal("离线时间 01时00分", GameRun.TextOf(screens[^6], "GameOfflinePopup(Clone)/Panel/TimeTxt"));
        Assert.InRange(Amount(GameRun.TextOf(screens[^6], "GameOfflinePopup(Clone)/Panel/Glod/Txt")), 18000, 18100);
        // Back from the background on the board: nothing; during the mini-game, the same hour again.
        Assert.DoesNotContain("GameOfflinePopup", screens[^5]);
        Assert.InRange(Amount(GameRun.TextOf(screens[^4], "GameOfflinePopup(Clone)/Panel/Glod/Txt")), 18000, 18100);
        int multiple = int.Parse(GameRun.TextOf(screens[^3], "GameOfflinePopup(Clone)/Panel/Multip/Txt"));
        Assert.InRange(multiple, 2, 10);
        Assert.DoesNotContain("GameOfflinePopup", screens[^2]);
        // A pause of a moment shows nothing.
        Assert.DoesNotContain("GameOfflinePopup", screens[^1]);
        Assert.Equal(0, GameRun.Int(save, "GameGemRecordKey"));
        // ×1 on close, ×2 for gems, × the video's multiple; the hammers earn a little meanwhile.
        long gold = long.Parse(GameRun.Str(save, "GameGlodRecordKey"));
        Assert.InRange(gold - 18000L * (1 + 2 + multiple), 0, 2000);

        // A phone set to German reads the same saved time.
        save = GameRun.BoardSave(null, new { OfflineTimeSaveKey = DateTime.UtcNow.AddHours(-1).ToString(CultureInfo.InvariantCulture) });
        (_, output) = GameRun.RunWith(save, new Dictionary<string, string> { ["LANG"] = "de_DE.UTF-8" }, "wait 4", "show", "quit");
        Assert.Equal("离线时间 01时00分", GameRun.TextOf(GameRun.LastShow(output), "GameOfflinePopup(Clone)/Panel/TimeTxt"));
    }

    [Fact]
    public void FreeCoinsPayByVideoTwentyTimesADayAndRefillTheNextDay()
    {
        // An empty board earns nothing, so the gold seen is the reward alone.
        string save = GameRun.BoardSave(new { CurToolViewLeve1lKey = 0, CurToolViewLeve2lKey = 0 }, new { GameGlodRecordKey = "0" });
        var (_, output) = GameRun.Run(save, "wait 4", "tap BuyBtn", "wait 1", "show", "tap RvBtn", "wait 2", "show",
            "tap CoinFreeGetBtn", "wait 1", "show", "quit");
        string[] screens = GameRun.Shows(output);
        // Gold short of a hammer's price opens the popup.
        Assert.Equal("今日剩余次数 20/20", GameRun.TextOf(screens[^3], "GameCoinFreeGetPopup(Clone)/Panel/RemainTxt"));
        string reward = GameRun.TextOf(screens[^3], "GameCoinFreeGetPopup(Clone)/Panel/CoinTxt");
        // Level 1's price 500 × 5 / 100 × 80..119.
        Assert.InRange(Amount(reward), 2000, 2975);
        Assert.DoesNotContain("GameCoinFreeGetPopup", screens[^2]);
        Assert.Equal(reward, Gold(screens[^2]));
        Assert.Equal(19, GameRun.Int(save, "CoinFreeRemainCountKey"));
        // The board's free-coins button opens it too, one video fewer left.
        Assert.Equal("今日剩余次数 19/20", GameRun.TextOf(screens[^1], "GameCoinFreeGetPopup(Clone)/Panel/RemainTxt"));

        // None left today: the greyed button takes no taps.
        string today = DateTime.Today.AddHours(1).ToString(CultureInfo.InvariantCulture);
        save = GameRun.BoardSave(new { CoinFreeRemainCountKey = 0 }, new { CoinFreeRefreshTimeKey = today, GameGlodRecordKey = "0" });
        (_, output) = GameRun.Run(save, "wait 4", "tap CoinFreeGetBtn", "wait 1", "tap RvBtn", "wait 2", "show", "quit");
        Assert.Equal("今日剩余次数 0/20", GameRun.TextOf(GameRun.LastShow(output), "GameCoinFreeGetPopup(Clone)/Panel/RemainTxt"));
        Assert.Equal(0, GameRun.Int(save, "CoinFreeRemainCountKey"));
        Assert.Equal("0", GameRun.Str(save, "GameGlodRecordKey") ?? "0");

        // The next day the count is 20 again.
        save = GameRun.BoardSave(new { CoinFreeRemainCountKey = 0 }, new { CoinFreeRefreshTimeKey = DateTime.Today.AddHours(-23).ToString(CultureInfo.InvariantCulture) });
        (_, output) = GameRun.Run(save, "wait 4", "tap CoinFreeGetBtn", "wait 1", "show", "quit");
        Assert.Equal("今日剩余次数 20/20", GameRun.TextOf(GameRun.LastShow(output), "GameCoinFreeGetPopup(Clone)/Panel/RemainTxt"));
        Assert.Equal(20, GameRun.Int(save, "CoinFreeRemainCountKey"));
    }

    [Fact]
    public void ASuperBoxArrivesWithin185Seconds()
    {
        // An empty board has room for the plain boxes of the first three minutes and the super box.
        string save = GameRun.BoardSave(new { CurToolViewLeve1lKey = 0, CurToolViewLeve2lKey = 0 });
        var (_, output) = GameRun.Run(save, "wait 178", "show", "wait 12", "show", "quit");
        string[] screens = GameRun.Shows(output);
        Assert.DoesNotContain("img=super_box", screens[^2]);
        Assert.Single(screens[^1].Split('\n'), l => l.Contains("/Gift img=super_box_002"));
    }

    [Fact]
    public void TheAirplaneRefusesAGemPurchaseWhenGemsAreShort()
    {
        string save = GameRun.BoardSave(new { GameGemRecordKey = 50 });
        var (_, output) = GameRun.Run(save, "wait 25", "tap Airplane", "wait 0.5", "tap BuyBtn", "wait 0.3", "show", "quit");
        string screen = GameRun.LastShow(output);
        Assert.Contains("GameTipPopup(Clone) text=\"宝石不足！\"", screen);
        Assert.Contains("GameAirplanePopup(Clone)/Panel/BuyBtn", screen);
        Assert.DoesNotContain("SpeedBtn/SpeedObj", screen);
        Assert.DoesNotContain("Board/Slot0/Icon", screen);
        Assert.Equal(50, GameRun.Int(save, "GameGemRecordKey"));
    }

    [Fact]
    public void AirplaneHammersOnAFullBoardJoinThoseHeldBackInAnEarlierRun()
    {
        // Seed 2 rolls the five hammers; the board is full and two hammers wait from an earlier run.
        string save = GameRun.BoardSave(new { CurToolViewLeve0lKey = 1, CurToolViewLeve3lKey = 1, CurToolViewLeve4lKey = 1 },
            new { SavedGiftHummerKey = "[1,1]" });
        GameRun.RunWith(save, GameRun.Seed(2), "wait 25", "tap Airplane", "wait 0.5", "tap RvBtn", "wait 1", "quit");
        Assert.Equal("[1,1,1,1,1,1,1]", GameRun.Str(save, "SavedGiftHummerKey"));
        var (_, output) = GameRun.Run(save, "wait 4", "drag Slot1 Slot2", "wait 1", "show", "quit");
        Assert.Contains("Board/Slot1/Icon img=Tool/hammer_01", GameRun.LastShow(output));
        Assert.Equal("[1,1,1,1,1,1]", GameRun.Str(save, "SavedGiftHummerKey"));
    }
}
