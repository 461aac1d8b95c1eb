/*
 * Runs the game on prepared saves through scripted input and checks the resulting scene dumps for
 * three things: the board's red-dot badges, the level's floor material, lives and chest gem
 * effect, and the PNG that a screen capture writes. Each test builds its own save, and only the
 * capture test touches a file outside it.
 */
using BigGustave;
using Xunit;

namespace Game.Tests;

/// The parts the start's scene and the popup prefabs carry, seen in the running game.
public class PartsTests : GameTest
{
    /// <summary>
    /// Path prefix of the board in a scene dump; each dot assertion appends a button path and
    /// /RedPoint.
    /// </summary>
    const string Board = "UICamera/Canvas/Board/";

    [Fact]
    public void BoardButtonsShowTheirRedDots()
    {
        // Unclaimed check-in (task), free draw not used today (wheel), gold below the buy price with free uses left (coins).
        string save = GameRun.NewSave(new { CurLevelKey = 2, GamePolicyAgreed = 1, CoinFreeRemainCountKey = 2 }, new { GameGlodRecordKey = "100" });
        var (_, output) = GameRun.Run(save, "wait 4", "show", "quit");
        string screen = GameRun.LastShow(output);
        Assert.Contains(Board + "Bottom/TaskBtn/RedPoint", screen);
        Assert.Contains(Board + "Bottom/LotteryBtn/RedPoint", screen);
        Assert.Contains(Board + "CoinFreeGetBtn/RedPoint", screen);

        // The same save without the low gold must lose the coin dot, so that dot depends on gold
        // and not on the free-use count alone.
        save = GameRun.NewSave(new { CurLevelKey = 2, GamePolicyAgreed = 1, CoinFreeRemainCountKey = 2 });
        (_, output) = GameRun.Run(save, "wait 4", "show", "quit");
        Assert.DoesNotContain("CoinFreeGetBtn/RedPoint", GameRun.LastShow(output));
    }

    [Fact]
    public void LevelDressesTheFloorShowsLivesAndRaisesAGemPerChest()
    {
        string save = GameRun.NewSave(new { CurLevelKey = 2, GamePolicyAgreed = 1, CurTutorialStepKey = 10, GameHeartRecordKey = 5 });
        var (_, output) = GameRun.Run(save, "wait 4", "tap GameTaskPopup/Panel/CloseBtn", "wait 1", "tap PlayBtn", "wait 5", "hold", "wait 3",
            "show", "quit");
        string screen = GameRun.LastShow(output);
        // The floor material is one of floor_01, floor_02 or floor_03; the trailing newline keeps
        // a longer material name from matching.
        Assert.Matches(@"MiniGame/Road/Floor mat=Floor/floor_0[123]\n", screen);
        Assert.Contains("PlayView/Left/Heart/Txt text=\"X5\"", screen);
        Assert.Contains("PlayView/Left/Gem/Icon/AddBreakGemEffect(Clone)/GemTxt text=\"1\"", screen);
    }

    [Fact]
    public void KeyCWritesATransparentCaptureOfTheScreen()
    {
        string file = Path.Combine(AppContext.BaseDirectory, "capture.png");
        // The capture is deleted first, so the open below succeeds only if this run wrote it.
        File.Delete(file);
        string save = GameRun.NewSave(new { CurLevelKey = 2, GamePolicyAgreed = 1 });
        GameRun.Run(save, "wait 4", "key C", "wait 1", "quit");
        using var stream = File.OpenRead(file);
        Png png = Png.Open(stream);
        // The pixel checked next, (540, 960), is the centre of this 1080 by 1920 image.
        Assert.Equal((1080, 1920), (png.Width, png.Height));
        // Without the black-and-white alpha solve the capture is opaque.
        Assert.Equal(0, png.GetPixel(540, 960).A);
    }
}
