/*
 * Opens the store from the board on a save with hammers up to level 8 and a million gold. The
 * tests check which buy button each hammer row carries, what gold, gems and a video buy, what a
 * full board does, and how a video unlocks the next break item. Save merges each test's overrides
 * into those defaults. Store scripts the opening taps and the final quit and returns the log.
 * Button reads a row's button kind back out of a dump.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests;

public class StoreTests : GameTest
{
    const string Rows = "GameStorePopup(Clone)/Panel/Scroll/Content/";

    /// <summary>
    /// Merge adds or overrides keys on the defaults; the second object fills the string table,
    /// where gold is kept.
    /// </summary>
    static string Save(object extra = null, object strings = null) =>
        GameRun.BoardSave(GameRun.Merge(new { CurToolMaxLevelKey = 8 }, extra), GameRun.Merge(new { GameGlodRecordKey = "1000000" }, strings));

    static string Store(string save, params string[] lines) =>
        GameRun.Run(save, new[] { "wait 4", "tap StoreBtn", "wait 0.5" }.Concat(lines).Append("quit").ToArray()).Output;

    /// The button a hammer row of the screen shows, by level.
    static string Button(string screen, int level)
    {
        // Captures the path of the row whose level label reads Lv.{level}:, with or without an [n]
        // index suffix.
        string row = Regex.Match(screen, $@"(GameStoreToolView\(Clone\)(\[\d+\])?)/LevelTxt text=""Lv\.{level}:""").Groups[1].Value;
        // Returns the word between GameStore and Button on that row's button, such as Glod, Gem,
        // RV or NoActive.
        return Regex.Match(screen, Regex.Escape(row) + @"/BtnParent/GameStore(\w+)Button\(Clone\)\n").Groups[1].Value;
    }

    [Fact]
    public void TheHammerTabGivesEachLevelItsButton()
    {
        string screen = GameRun.LastShow(Store(Save(), "show"));
        // With max level 8, levels 1, 2 and 4 sell for gold, 3 for a video, 5 and 6 for gems, and
        // 7 to 10 are not on sale.
        string[] expected = { "Glod", "Glod", "RV", "Glod", "Gem", "Gem", "NoActive", "NoActive", "NoActive", "NoActive" };
        for (int level = 1; level <= expected.Length; level++) Assert.Equal(expected[level - 1], Button(screen, level));
        Assert.Contains("/NameTxt text=\"石锤 III\"", screen);
        Assert.Contains("/GoldPerSecondTxt text=\"640/秒\"", screen);
        // Level 9 lies above the max of 8, so its name and gold rate are hidden behind question
        // marks.
        Assert.Matches(@"LevelTxt text=""Lv\.9:""\n.*/NameTxt text=""\?\?\?""\n.*/GoldPerSecondTxt text=""\?\?\?/秒""", screen);
    }

    [Fact]
    public void GoldGemsAndAVideoEachBuyAHammerOntoTheBoard()
    {
        string save = Save(new { GameGemRecordKey = 100 });
        string output = Store(save, "show",
            "tap GameStoreToolView[3]/BtnParent/GameStoreGlodButton", "wait 0.5",
            "tap GameStoreToolView[4]/BtnParent/GameStoreGemButton", "wait 0.5",
            "tap GameStoreToolView[2]/BtnParent/GameStoreRVButton", "wait 0.5", "show");
        string before = GameRun.Shows(output)[^2], after = GameRun.Shows(output)[^1];
        Assert.Contains("ToolView(Clone)[3]/BtnParent/GameStoreGlodButton(Clone)/Txt text=\"5.32K\"", before);
        Assert.Contains("ToolView(Clone)[4]/BtnParent/GameStoreGemButton(Clone)/Txt text=\"26\"", before);
        // 1,000,000 − 5,320 = 994,680 left after the gold buy.
        Assert.Equal(1000000 - 5320, long.Parse(GameRun.Str(save, "GameGlodRecordKey")));
        Assert.Equal(100 - 26, GameRun.Int(save, "GameGemRecordKey"));
        // Purchases fill free slots in buying order (0, then 3, then 4) and skip the occupied
        // slots 1 and 2.
        Assert.Contains("Board/Slot0/Icon img=Tool/hammer_04", after);
        Assert.Contains("Board/Slot3/Icon img=Tool/hammer_05", after);
        Assert.Contains("Board/Slot4/Icon img=Tool/hammer_03", after);
        // The next one of a level costs more.
        Assert.Contains("ToolView(Clone)[3]/BtnParent/GameStoreGlodButton(Clone)/Txt text=\"6.25K\"", after);
        Assert.Contains("ToolView(Clone)[4]/BtnParent/GameStoreGemButton(Clone)/Txt text=\"28\"", after);
        Assert.Contains("GameTipPopup(Clone) text=\"购买成功！\"", after);
    }

    [Fact]
    public void WithTheBoardFullNothingIsChargedAndTheTipSaysWhy()
    {
        var full = new Dictionary<string, object> { ["GameGemRecordKey"] = 100 };
        // Level-1 hammers in slots 0 to 11 leave no free slot.
        for (int i = 0; i < 12; i++) full[$"CurToolViewLeve{i}lKey"] = 1;
        string save = Save(full);
        foreach (string button in new[] { "[3]/BtnParent/GameStoreGlodButton", "[4]/BtnParent/GameStoreGemButton", "[2]/BtnParent/GameStoreRVButton" })
        {
            string screen = GameRun.LastShow(Store(save, "tap GameStoreToolView" + button, "wait 0.5", "show"));
            Assert.Contains("GameTipPopup(Clone) text=\"没有空余格子！\"", screen);
            // The board may hold only level-1 hammers, so no purchase went through.
            Assert.DoesNotMatch(@"Board/Slot\d+/Icon img=Tool/hammer_0[2-9]", screen);
        }
        // Gold is checked with >= because it may grow while the game runs; it must not drop below
        // the starting million.
        Assert.True(long.Parse(GameRun.Str(save, "GameGlodRecordKey")) >= 1000000);
        Assert.Equal(100, GameRun.Int(save, "GameGemRecordKey"));
    }

    [Fact]
    public void AVideoUnlocksTheNextItemWhichIsKeptAndJoinsTheNextLevel()
    {
        // Two items are unlocked and the next unlock time is a day past, so the third item can be
        // taken by a video; the date is written in the invariant culture.
        string save = Save(new { CurUnlockItemIdsSaveKey = 2 },
new { NextUnlockItemTimeSaveKey = DateTime.Now.AddDays(-1).ToString(CultureInfo.InvariantCulture) });
        string output = Store(save, "tap ShardBtn", "wait 0.5", "show", "tap GameStoreItemView/RVBtn", "wait 0.5", "show", "tap GameUnlockItemPopup/Panel/OKBtn", "wait 0.5", "show");
        // The last three dumps: the shard tab, the unlock popup after the video, and the list
        // after OK.
        string[] shows = GameRun.Shows(output)[^3..];
        Assert.Contains(Rows + "GameStoreItemView(Clone)/RVBtn", shows[0]);
        Assert.Contains("GameStorePopup(Clone)/Panel/Tabs/ShardBtn/RedPoint", shows[0]);
        Assert.Contains(Rows + "GameStoreItemView(Clone)/NameTxt text=\"陶罐\"", shows[0]);
        Assert.Contains("GameUnlockItemPopup(Clone)/Panel/NameTxt text=\"Lv.3 陶罐\"", shows[1]);
        Assert.Contains(Rows + "GameStoreItemView(Clone)/LockTxt text=\"已 解 锁\"", shows[2]);
        Assert.Contains(Rows + "GameStoreItemView(Clone)[1]/NameTxt text=\"西瓜\"", shows[2]);
        // The next item's timer may read 00:04 or 00:05 minutes, allowing for the seconds that
        // pass before the dump.
        Assert.Matches(Regex.Escape(Rows) + @"GameStoreItemView\(Clone\)\[1\]/Time/Txt text=""00:0[45]:\d\d""", shows[2]);
        Assert.DoesNotContain(Rows + "GameStoreItemView(Clone)[1]/RVBtn", shows[2]);
        Assert.DoesNotContain("ShardBtn/RedPoint", shows[2]);
        Assert.Equal(3, GameRun.Int(save, "CurUnlockItemIdsSaveKey"));

        // After a restart the unlock holds, and the item turns up on the mini-game's track (which offers one break item
        // per level, so a few seeded starts are tried).
        string screen = GameRun.LastShow(Store(save, "tap ShardBtn", "wait 0.5", "show"));
        Assert.Contains(Rows + "GameStoreItemView(Clone)[5]/NameTxt text=\"陶罐\"", screen);
        Assert.Contains(Rows + "GameStoreItemView(Clone)[5]/LockTxt text=\"已 解 锁\"", screen);
        bool seen = false;
        // Seeds 6 to 15 are tried in turn, stopping at the first run whose track shows the
        // unlocked item.
        for (int seed = 6; seed < 16 && !seen; seed++)
        {
            seen = GameRun.LastShow(GameRun.RunWith(save, GameRun.Seed(seed), "wait 4", "tap PlayBtn", "wait 3", "show", "quit").Output).Contains("MiniGame/Road/Track/GameNormaItem(Clone)/item_003(Clone)");
        }
        Assert.True(seen);
    }
}
