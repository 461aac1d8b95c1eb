/*
 * Plays the game end to end through GameRun with scripted commands (wait, tap, drag, hold,
 * release, show, quit), then checks the printed log and the saved values for the TalkingData
 * session and events, the banner, interstitials and the rewarded-video counters. Each test builds
 * a save with NewSave or BoardSave, seeding keys from an anonymous object where needed. Later runs
 * on the same save see what earlier runs stored. Count matches exact log lines, Shows splits the
 * log into screen dumps, and Str and Int read saved keys.
 */
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests;

/// Ads and analytics, played through the start's scene: the TalkingData session and events, the banner,
/// interstitials and the rewarded-video counters.
public class AdsAnalyticsTests : GameTest
{
    [Fact]
    public void TalkingDataSessionStartsWithTheAppInfoIdAndKeepsItsChannel()
    {
        // The expected appId and the allowed channel ids come from the GooglePlay entry of
        // appInfo.json, read from the Resources folder beside the test binaries.
        JsonNode appInfo = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "appInfo.json")))["GooglePlay"];
        var channels = appInfo["chanelIds"].AsArray().Select(c => c["id"].GetValue<string>()).ToList();
        var session = new Regex(@"TalkingData: session started appId=(\S+) channel=(\S+)");
        string save = GameRun.NewSave();

        var (_, output) = GameRun.Run(save, "wait 4", "quit");
        Match first = session.Match(output);
        Assert.True(first.Success, output);
        Assert.Equal(appInfo["TalkingData"]["appId"].GetValue<string>(), first.Groups[1].Value);
        Assert.Contains(first.Groups[2].Value, channels);
        Assert.Contains("TalkingData: session stopped", output);

        (_, output) = GameRun.Run(save, "wait 4", "quit");
        // A second run on the same save must report the channel from the first run, and that
        // channel is also stored under GameCurChanelId.
        Assert.Equal(first.Groups[2].Value, session.Match(output).Groups[2].Value);
        Assert.Equal(first.Groups[2].Value, GameRun.Str(save, "GameCurChanelId"));

        // In the editor the SDK session is not started.
        (_, output) = GameRun.RunWith(save, new Dictionary<string, string> { ["GAME_EDITOR"] = "1" }, "wait 4", "quit");
        Assert.DoesNotContain("TalkingData: session started", output);
    }

    [Fact]
    public void EachTrackedActionRecordsOneEvent()
    {
        string save = GameRun.BoardSave();
        var (_, output) = GameRun.Run(save, "wait 4", "tap BuyBtn", "wait 0.5", "drag Slot1 Slot2", "wait 1.5",
            "tap GameUnlockToolPopup/Panel/OKBtn", "wait 0.5", "tap CoinFreeGetBtn", "wait 0.5", "tap RvBtn", "wait 2", "tap PlayBtn", "wait 1", "quit");
        // Each listed event must be logged exactly once over the run. The trailing space in the
        // pattern stops one name from also counting a longer name that begins with it.
        foreach (string name in new[] { "进入游戏", "第1次进入游戏", "快捷购买成功", "合成锤子", "激励视频播放成功", "进入小游戏界面", "开始第2关小游戏" })
            Assert.Equal(1, GameRun.Count(output, "TalkingData: event " + name + " "));
        Assert.Contains("TalkingData: event 激励视频播放成功 {当前位置=看视频免费领金币}", output);

        (_, output) = GameRun.Run(GameRun.BoardSave(new { CurLevelKey = 3 }), "wait 4", "tap PlayBtn", "wait 4.5", "hold", "wait 5.5", "release", "wait 2", "quit");
        Assert.Equal(1, GameRun.Count(output, "TalkingData: event 小游戏第3关失败 "));
        (_, output) = GameRun.Run(GameRun.NewSave(new { GamePolicyAgreed = 1 }), "wait 8", "hold", "wait 25", "quit");
        Assert.Equal(1, GameRun.Count(output, "TalkingData: event 小游戏第1关胜利 "));
    }

    [Fact]
    public void BannerPastTheTutorialLiftsTheBottomBarByTheCodesAmount()
    {
        // The recycle area (bottom bar, y 90 on screen, 140 high) moves up 110 on a 1080x1920 screen when the
        // banner shows, so a hammer dropped at y 240 lands on it only then.
        string save = GameRun.BoardSave();
        var (_, output) = GameRun.Run(save, "wait 4", "drag Slot1 560,240", "wait 1", "show", "wait 20",
            "drag Slot1 560,240", "wait 1", "show", "quit");
        // The last two frame markers surround the banner line. The dump before the banner still
        // shows the hammer in Slot1, because the drop at y 240 missed the bar. The last dump has
        // no Slot1 icon, because the same drop then landed on the lifted bar.
        int last = output.LastIndexOf("--- frame", StringComparison.Ordinal);
        int before = output.LastIndexOf("--- frame", last - 1, StringComparison.Ordinal);
        int banner = output.IndexOf("Ads: banner shown", StringComparison.Ordinal);
        Assert.True(before < banner && banner < last, output);
        Assert.Contains("Board/Slot1/Icon img=Tool/hammer_01", output.Substring(before, banner - before));
        Assert.DoesNotContain("Board/Slot1/Icon", output.Substring(last));

        // Before the tutorial's check step no banner is asked for.
        save = GameRun.BoardSave(new { CurTutorialStepKey = 4 });
        (_, output) = GameRun.Run(save, "wait 25", "quit");
        Assert.DoesNotContain("Ads: banner shown", output);
    }

    [Fact]
    public void NewBestHammerFromLevelFiveShowsAnInterstitial()
    {
        string save = GameRun.BoardSave(new { CurToolMaxLevelKey = 3, CurToolViewLeve1lKey = 3, CurToolViewLeve2lKey = 3, CurToolViewLeve3lKey = 3, CurToolViewLeve4lKey = 3 });
        const string Ad = "Ads: full-screen ad 新等级锤子合成 shown";
        var (_, output) = GameRun.Run(save, "wait 4", "drag Slot1 Slot2", "wait 1.5", "show", "tap GameUnlockToolPopup/Panel/OKBtn", "wait 0.5",
            "drag Slot3 Slot4", "wait 1.5", "show", "drag Slot2 Slot4", "wait 1.5", "show", "tap GameUnlockToolPopup/Panel/OKBtn", "wait 0.5", "quit");
        string[] screens = GameRun.Shows(output);
        // A new best of level 4 opens the unlock popup but no ad; a second 4 is no new best; level 5 brings the ad.
        Assert.Contains("GameUnlockToolPopup(Clone)", screens[^3]);
        Assert.DoesNotContain(Ad, screens[^3] + screens[^2]);
        Assert.DoesNotContain("GameUnlockToolPopup(Clone)", screens[^2]);
        Assert.Contains("Slot4/Level/LevelTxt text=\"5\"", screens[^1]);
        Assert.Contains("GameUnlockToolPopup(Clone)", screens[^1]);
        // In the last dump the ad must not come ahead of the popup, and over the whole run it must
        // be logged only once.
        Assert.DoesNotContain(Ad, screens[^1].Substring(0, screens[^1].IndexOf("GameUnlockToolPopup", StringComparison.Ordinal)));
        Assert.Equal(1, GameRun.Count(output, Ad));
        // The new best is saved, raising CurToolMaxLevelKey from the seeded 3 to 5.
        Assert.Equal(5, GameRun.Int(save, "CurToolMaxLevelKey"));
    }

    [Fact]
    public void EachCompletedVideoRaisesBothVideoCountersAndTheDailyVideoTask()
    {
        string save = GameRun.BoardSave();
        // Two rounds of opening the free-coin offer and tapping the video button. The first show
        // comes before any video is played.
        var (_, output) = GameRun.Run(save, "wait 4", "tap CoinFreeGetBtn", "wait 0.5", "show", "tap RvBtn", "wait 2",
            "tap CoinFreeGetBtn", "wait 0.5", "tap RvBtn", "wait 2", "show", "quit");
        string[] screens = GameRun.Shows(output);
        // The video button shows its ready face while the ad service has a video.
        Assert.Contains("RvBtn/EnableUi", screens[^2]);
        Assert.DoesNotContain("RvBtn/DisableUi", screens[^2]);
        // Both saved counters read 2, one per completed video, and the Achievement text line must
        // appear in the log.
        Assert.Equal(2, GameRun.Int(save, "GameRVCountSaveKey"));
        Assert.Equal(2, GameRun.Int(save, "DialyRVCountSaveKey"));
        Assert.Contains("Achievement/Txt text=\"每日任务完成！\"", output);
    }
}
