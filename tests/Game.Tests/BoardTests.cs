/*
 * Plays the merge board end to end. Each test builds a save folder through GameRun, starts the
 * game process on it with typed lines, then checks the `show` blocks of its output and the
 * prefs.json the run leaves behind. Save, Slot and Max set prefs keys, Play wraps a run with the 4
 * s start wait and a closing show, and Level and Gold read the results back. A test that calls
 * Play twice on one save is checking what the first run stored, since each run is a fresh process.
 */
using Xunit;

namespace Game.Tests;

/// The merge board as a player meets it: a save past the first level (CurLevel 2), today's daily popup already seen.
public class BoardTests : GameTest
{
    /// <summary>
    /// Step and gold override BoardSave's defaults, because Merge lets later parts win. The pairs
    /// become int keys, so naming one key twice makes ToDictionary throw. With no pairs, the tests
    /// below find level-1 hammers in slots 1 and 2 and slot 0 empty.
    /// </summary>
    static string Save(int step = 5, string gold = "10000", params (string Key, int Value)[] ints) =>
        GameRun.BoardSave(GameRun.Merge(new { CurTutorialStepKey = step }, ints.ToDictionary(i => i.Key, i => i.Value)), new { GameGlodRecordKey = gold });

    /// <summary>
    /// Builds the prefs key of one board slot with the index inside the name: Slot(3, 1) gives
    /// ("CurToolViewLeve3lKey", 1). Level 0 leaves the slot empty.
    /// </summary>
    static (string Key, int Value) Slot(int index, int level) => ($"CurToolViewLeve{index}lKey", level);

    /// <summary>
    /// The pair for the best-level key, which the merge and buy tests set to match their high-level
    /// slots or read back.
    /// </summary>
    static (string, int) Max(int level) => ("CurToolMaxLevelKey", level);

    /// Runs the start on the save: the board is up after 4 s; each line then, and a `show` at the end.
    static string Play(string save, params string[] lines) => PlayWith(save, null, lines);

    /// <summary>
    /// A null env adds no variables. The 4 s wait goes first and show and quit go last, so the
    /// returned block is the board after the last line. A nonzero exit code fails the test before
    /// any screen check.
    /// </summary>
    static string PlayWith(string save, IDictionary<string, string> env, params string[] lines)
    {
        var (code, output) = GameRun.RunWith(save, env, new[] { "wait 4" }.Concat(lines).Concat(new[] { "show", "quit" }).ToArray());
        Assert.Equal(0, code);
        return GameRun.LastShow(output);
    }

    /// The level a slot shows, 0 when it holds no hammer.
    static int Level(string screen, int slot) => int.Parse(GameRun.TextOf(screen, $"Board/Slot{slot}/Level/LevelTxt") ?? "0");

    /// <summary>
    /// Reads prefs.json after the run has written it, so it gives the stored amount rather than the
    /// shortened text on screen.
    /// </summary>
    static string Gold(string save) => GameRun.Str(save, "GameGlodRecordKey");

    /// <summary>
    /// Worked numbers: 10000 gold minus the 500 price leaves 9500, shown as 9.5K, and the next
    /// price reads 588. The second Play is a new process, so matching values there come from the
    /// save.
    /// </summary>
    [Fact]
    public void BuyingPlacesTheBuyLevelChargesItsPriceAndRaisesItKeptAcrossARestart()
    {
        string save = Save();
        var (_, output) = GameRun.Run(save, "wait 4", "show", "tap BuyBtn", "wait 0.5", "show", "quit");
        Assert.Contains("BuyBtn/Txt text=\"500\"", output);
        string screen = GameRun.LastShow(output);
        Assert.Equal(1, Level(screen, 0));
        Assert.Contains("BuyBtn/Txt text=\"588\"", screen);
        Assert.Contains("GlodTxt text=\"9.5K\"", screen);
        Assert.Equal("9500", Gold(save));

        screen = Play(save);
        Assert.Equal(1, Level(screen, 0));
        Assert.Contains("BuyBtn/Txt text=\"588\"", screen);
        Assert.Contains("GlodTxt text=\"9.5K\"", screen);
    }

    /// <summary>
    /// Seed 1 rolls no bonus level, so the bought hammer has exactly the buy level. Two level-5
    /// hammers merge into a level-6 best, and the unlock popup must be closed before BuyBtn takes
    /// the tap. The buy level and its stored price key then move to level 2.
    /// </summary>
    [Fact]
    public void TheBuyLevelFollowsTheBestHammer()
    {
        string save = Save(5, "10000", Max(5), Slot(1, 5), Slot(2, 5));
        string screen = PlayWith(save, GameRun.Seed(1), "drag Slot1 Slot2", "wait 2", "tap GameUnlockToolPopup/Panel/OKBtn", "wait 0.5", "tap BuyBtn", "wait 0.5");
        Assert.Equal(6, Level(screen, 2));
        Assert.Equal(2, Level(screen, 0));
        Assert.Contains("BuyBtn/LevelTxt text=\"2\"", screen);
        Assert.Equal(2, GameRun.Int(save, "CurGenerateLevelKey"));
        Assert.Equal("1293", GameRun.Str(save, "LevelCurGlod2SaveKey"));
    }

    [Fact]
    public void TheBonusOfferGivesTheBoughtLevelOrAfterItsVideoTheHigherOne()
    {
        // This seed rolls the 15 % bonus (+1) on the first purchase.
        foreach (var (button, level) in new[] { ("GiveUpBtn", 2), ("RVBtn", 3) })
        {
            // Emptying slot 2 leaves one level-6 hammer, which fixes the buy level at 2. The offer
            // is shown while slot 0 is still empty. Both buttons leave 8900 gold, so the 1100
            // charge does not depend on the choice.
            string save = Save(5, "10000", Max(6), Slot(1, 6), Slot(2, 0));
            var (_, output) = GameRun.RunWith(save, GameRun.Seed(9), "wait 4", "tap BuyBtn", "wait 0.5", "show", $"tap {button}", "wait 0.5", "show", "quit");
            string offer = GameRun.Shows(output).First(show => show.Contains("GameUpdateToolPopup(Clone)"));
            Assert.Contains("NormalNameTxt text=\"Lv.2", offer);
            Assert.Contains("UpdateNameTxt text=\"Lv.3", offer);
            Assert.Equal(0, Level(offer, 0));
            string screen = GameRun.LastShow(output);
            Assert.DoesNotContain("GameUpdateToolPopup", screen);
            Assert.Equal(level, Level(screen, 0));
            Assert.Equal("8900", Gold(save));
        }
    }

    [Fact]
    public void BuyingOnAFullBoardShowsTheTipAndChargesNothing()
    {
        // Slots 0, 3 and 4 join the default hammers in slots 1 and 2, filling all five open slots.
        // The price staying at 500 shows the purchase was not counted.
        string save = Save(5, "10000", Slot(0, 1), Slot(3, 1), Slot(4, 1));
        string screen = Play(save, "tap BuyBtn", "wait 0.5");
        Assert.Contains("text=\"没有空余格子！\"", screen);
        Assert.Contains("BuyBtn/Txt text=\"500\"", screen);
        Assert.Equal("10000", Gold(save));
    }

    [Fact]
    public void BuyingWithTooLittleGoldOpensTheFreeCoinsPopup()
    {
        // 100 gold is below the 500 price of a level-1 hammer.
        string save = Save(5, "100");
        string screen = Play(save, "tap BuyBtn", "wait 0.5");
        Assert.Contains("GameCoinFreeGetPopup(Clone)", screen);
        Assert.Equal(0, Level(screen, 0));
        Assert.Equal("100", Gold(save));
    }

    [Fact]
    public void MergingTwoOfALevelMakesTheNextUnlocksASlotAndAnnouncesIt()
    {
        string save = Save();
        // The popup's mask takes a tap on the buy button under it.
        string screen = Play(save, "drag Slot1 Slot2", "wait 1.5", "tap BuyBtn", "wait 0.5");
        // Both level-1 hammers are gone and slot 2 holds the level-2 result. Slot 5 appears and
        // the best level becomes 2, and the second Play checks that both survive a restart.
        Assert.Equal(0, Level(screen, 0));
        Assert.Equal(0, Level(screen, 1));
        Assert.Equal(2, Level(screen, 2));
        Assert.Contains("Board/Slot5", screen);
        Assert.Contains("GameUnlockToolPopup(Clone)/Panel/NameTxt text=\"Lv.2", screen);
        Assert.Equal(2, GameRun.Int(save, "CurToolMaxLevelKey"));

        screen = Play(save);
        Assert.Equal(0, Level(screen, 1));
        Assert.Equal(2, Level(screen, 2));
        Assert.Contains("Board/Slot5", screen);
    }

    [Fact]
    public void TwoHammersAtTheCapSwapInsteadOfMerging()
    {
        // At level 50 a drop onto an equal hammer makes no merge: both stay at 50 and the best
        // level does not rise.
        string save = Save(5, "10000", Max(50), Slot(1, 50), Slot(2, 50));
        string screen = Play(save, "drag Slot1 Slot2", "wait 1");
        Assert.Equal(50, Level(screen, 1));
        Assert.Equal(50, Level(screen, 2));
        Assert.Equal(50, GameRun.Int(save, "CurToolMaxLevelKey"));
    }

    [Fact]
    public void DraggingToAnEmptySlotMovesTheHammer()
    {
        string save = Save();
        string screen = Play(save, "drag Slot1 Slot3", "wait 1");
        Assert.Equal(0, Level(screen, 1));
        Assert.Equal(1, Level(screen, 3));
        Assert.Equal(0, GameRun.Int(save, "CurToolViewLeve1lKey"));
        Assert.Equal(1, GameRun.Int(save, "CurToolViewLeve3lKey"));
    }

    [Fact]
    public void DraggingOntoAnotherLevelSwapsThem()
    {
        // Slot 1 keeps its default level-1 hammer, so the drag meets a different level and the two
        // slot keys trade values.
        string save = Save(5, "10000", Max(2), Slot(2, 2));
        string screen = Play(save, "drag Slot1 Slot2", "wait 1");
        Assert.Equal(2, Level(screen, 1));
        Assert.Equal(1, Level(screen, 2));
        Assert.Equal(2, GameRun.Int(save, "CurToolViewLeve1lKey"));
        Assert.Equal(1, GameRun.Int(save, "CurToolViewLeve2lKey"));
    }

    [Fact]
    public void RecyclingRemovesTheHammerPaysItsRecycleGoldAndLetsAHeldBackBoxIn()
    {
        // Every slot key from 0 to 5 holds a hammer, so the two boxes written into
        // SavedGiftBoxsKey can only wait. prefs["string"] exists because Save always passes a gold
        // string. Dropping on BuyBtn recycles: the level-2 hammer pays 200 (10000 to 10200), one
        // held box takes slot 1, and the list shrinks to one entry.
        string save = Save(5, "10000", Max(2), Slot(1, 2), Slot(0, 1), Slot(3, 1), Slot(4, 1), Slot(5, 1));
        var prefs = GameRun.Prefs(save);
        prefs["string"]["SavedGiftBoxsKey"] = "[1,1]";
        File.WriteAllText(Path.Combine(save, "prefs.json"), prefs.ToJsonString());
        string screen = Play(save, "drag Slot1 BuyBtn", "wait 0.5");
        Assert.Equal(0, Level(screen, 1));
        Assert.Contains("Board/Slot1/Gift img=common_box", screen);
        Assert.Equal("[1]", GameRun.Str(save, "SavedGiftBoxsKey"));
        Assert.Contains("Bottom/BuyBtn", screen);
        Assert.DoesNotContain("Bottom/Recycle", screen);
        Assert.Equal("10200", Gold(save));
        Assert.Contains("GlodTxt text=\"10.2K\"", screen);
    }

    [Fact]
    public void DroppingOnTheToolShowAreaEquipsTheHammer()
    {
        string save = Save(5, "10000", Max(2), Slot(2, 2));
        // Equipping changes only the selected-level key; the hammer stays in slot 2.
        string screen = Play(save, "drag Slot2 ToolShow", "wait 0.5");
        Assert.Equal(2, GameRun.Int(save, "CurSelectToolLevelKey"));
        Assert.Equal(2, Level(screen, 2));
    }

    [Fact]
    public void HammersPayTheirGoldIntoTheCounter()
    {
        // Two level-1 hammers (5 gold/s) pay once each within 10 s: 5 x 5.85 s = 29.
        string save = Save();
        // A show after each 5 s step catches the +29 effect in whichever block it appears. 10000 +
        // 2 × 29 = 10058, which the counter cuts to 10.05K rather than rounding to 10.06K.
        var (_, output) = GameRun.Run(save, "wait 4", "show", "wait 5", "show", "wait 5", "show", "quit");
        Assert.Contains("Board/Slot1/AddGlodEffect(Clone)/m_GlodTxt text=\"+29\"", output);
        Assert.Contains("GlodTxt text=\"10.05K\"", GameRun.LastShow(output));
        Assert.Equal("10058", Gold(save));
    }

    /// <summary>
    /// Gives an empty string when no tutorial tip is on screen, so a finished tutorial compares
    /// equal to "".
    /// </summary>
    static string Tip(string screen) => GameRun.TextOf(screen, "GameTutorialTipPopup(Clone)/Tip/TipTxt") ?? "";

    [Fact]
    public void TheTutorialWalksStepsZeroToFiveAndResumesAfterEachRestart()
    {
        // The save as the first won level leaves it: the day's task popup comes first, the tutorial when it closes.
        string save = GameRun.NewSave(new { CurLevelKey = 2, GamePolicyAgreed = 1 });
        var (_, output) = GameRun.Run(save, "wait 4", "show", "tap GameTaskPopup(Clone)/Panel/CloseBtn", "wait 1", "show",
            "tap BuyBtn", "wait 0.5", "show", "quit");
        // The last three shows are the task popup with no tip, the first tip after closing it, and
        // the board after the buy that moves the step to 1.
        var shows = GameRun.Shows(output);
        Assert.Equal("", Tip(shows[^3]));
        Assert.Contains("GameTaskPopup(Clone)", shows[^3]);
        Assert.Equal("点击购买一把锤子", Tip(shows[^2]));
        string screen = shows[^1];
        Assert.Equal(1, Level(screen, 0));
        Assert.Equal(1, GameRun.Int(save, "CurTutorialStepKey"));

        // Step 1: a hammer dropped back on slot 2 itself is no merge; slot 1 onto slot 2 is.
        Assert.Equal("拖动锤子到相同等级的锤子上合成", Tip(Play(save, "drag Slot2 Slot2", "wait 0.5")));
        Assert.Equal(1, GameRun.Int(save, "CurTutorialStepKey"));
        // Each Play restarts on the same save, so every step below begins where the previous run
        // stored the tutorial.
        screen = Play(save, "drag Slot1 Slot2", "wait 1.5", "tap GameUnlockToolPopup/Panel/OKBtn", "wait 0.5");
        Assert.Equal(2, Level(screen, 2));
        Assert.Equal("拖动锤子到这里回收换金币", Tip(screen));

        // Step 2 takes only the recycle area; a drop on a slot leaves the hammer where it was.
        Assert.Equal(2, Level(Play(save, "drag Slot2 Slot3", "wait 0.5"), 2));
        // The earlier drag to slot 3 left the level-2 hammer in slot 2, so recycling it here
        // advances to the equip step.
        screen = Play(save, "drag Slot2 BuyBtn", "wait 0.5");
        Assert.Equal(0, Level(screen, 2));
        Assert.Equal("拖动锤子到这里装备", Tip(screen));

        // Slot 0 still holds the level-1 hammer bought at step 0, which sets the selected level to
        // 1.
        screen = Play(save, "drag Slot0 ToolShow", "wait 0.5");
        Assert.Equal(1, GameRun.Int(save, "CurSelectToolLevelKey"));
        Assert.Equal("点击开始砸东西吧", Tip(screen));

        // Holding and releasing ends the tutorial at step 5, and the final Play checks that no tip
        // returns after a restart.
        screen = Play(save, "hold", "release", "wait 0.5");
        Assert.Equal("", Tip(screen));
        Assert.Equal(5, GameRun.Int(save, "CurTutorialStepKey"));
        Assert.Equal("", Tip(Play(save)));
    }

    [Fact]
    public void TheTutorialsLastStepEndsOnThePlayButton()
    {
        // A save at step 4 with a hammer in slot 0: tapping play completes the tutorial and leaves
        // the board for the play view of the save's level 2.
        string save = Save(4, "10000", Slot(0, 1));
        string screen = Play(save, "tap PlayBtn", "wait 0.5");
        Assert.Equal(5, GameRun.Int(save, "CurTutorialStepKey"));
        Assert.Contains("PlayView/Top/LevelTxt text=\"第 2 关\"", screen);
        Assert.DoesNotContain("Board/Slot0", screen);
    }
}
