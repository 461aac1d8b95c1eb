/*
 * Plays the settings popup, the policy pages, the back key and the debug tools from the start's
 * scene, then reads the scene dumps, the printed log and the saved prefs. Several tests run twice
 * on one save to show that a value outlives a restart. The debug tools are reached in two ways.
 * The GAME_EDITOR environment entry enables the editor popup and the auto button. A copied build,
 * whose settings asset has debug mode switched on, enables God and Reset.
 */
using Xunit;

namespace Game.Tests;

/// Settings, the policy pages, the back key and the debug tools, played through the start's scene.
public class SettingsTests : GameTest
{
    /// <summary>
    /// Extra environment for RunWith; with GAME_EDITOR set, the board offers DebugBtn and AutoBtn,
    /// which the default runs assert are absent.
    /// </summary>
    static readonly Dictionary<string, string> Editor = new() { ["GAME_EDITOR"] = "1" };

    [Fact]
    public void SettingsToggleMusicAndVibrationKeptAcrossARestartOpenThePagesAndClose()
    {
        string save = GameRun.BoardSave();
        var (_, output) = GameRun.Run(save, "wait 4", "tap SettingBtn", "wait 0.5", "show",
            "tap MusicBtn", "tap HapticBtn", "tap PrivacyPolicyBtn", "tap TermsBtn", "wait 0.5", "show", "tap CloseBtn", "wait 0.5", "show", "quit");
        string[] screens = GameRun.Shows(output);
        // Of the three dumps, ^3 is the popup as opened, ^2 is taken after the toggles and page
        // taps, and ^1 after CloseBtn.
        string opened = screens[^3], toggled = screens[^2];
        Assert.Contains("GameSettingPopup(Clone)/Panel/MusicBtn img=setting_music_on", opened);
        Assert.Contains("GameSettingPopup(Clone)/Panel/HapticBtn img=setting_haptic_on", opened);
        // Restore purchases is hidden on Android; the debug-only buttons are hidden outside debug mode.
        Assert.DoesNotContain("RestoreButton", opened);
        Assert.DoesNotContain("GodBtn", opened);
        Assert.DoesNotContain("ResetBtn", opened);
        Assert.DoesNotContain("Board/DebugBtn", opened);
        Assert.DoesNotContain("Board/AutoBtn", opened);
        Assert.Contains("MusicBtn img=setting_music_off", toggled);
        Assert.Contains("HapticBtn img=setting_haptic_off", toggled);
        Assert.Contains("OpenURL: https://docs.example/doc/privacy-policy", output);
        Assert.Contains("OpenURL: https://docs.example/doc/terms-of-service", output);
        Assert.DoesNotContain("GameSettingPopup", GameRun.LastShow(output));
        // Both toggles are saved as 0, which is why the second run on this save opens with both
        // buttons showing off.
        Assert.Equal(0, GameRun.Int(save, "GameMusicOnKey"));
        Assert.Equal(0, GameRun.Int(save, "GameHapticOnKey"));

        (_, output) = GameRun.Run(save, "wait 4", "tap SettingBtn", "wait 0.5", "show", "quit");
        Assert.Contains("MusicBtn img=setting_music_off", GameRun.LastShow(output));
        Assert.Contains("HapticBtn img=setting_haptic_off", GameRun.LastShow(output));
    }

    [Fact]
    public void VibrationSwitchedOffInTheSettingsSilencesTheMiniGamesHits()
    {
        // The shared level script starts the mini-game, holds for 5.5 s and releases, then quits.
        string[] level = { "tap PlayBtn", "wait 4.5", "hold", "wait 5.5", "release", "quit" };
        var (_, output) = GameRun.Run(GameRun.BoardSave(new { CurLevelKey = 3 }), new[] { "wait 4" }.Concat(level).ToArray());
        // With default settings, a hit logs this vibrator call.
        Assert.Contains("SetVibrator([0,30], -1)", output);

        (_, output) = GameRun.Run(GameRun.BoardSave(new { CurLevelKey = 3 }),
            new[] { "wait 4", "tap SettingBtn", "wait 0.5", "tap HapticBtn", "tap CloseBtn", "wait 0.5" }.Concat(level).ToArray());
        // The failure event proves the level really ran in this second run, so the missing
        // vibrator call comes from the switched-off setting.
        Assert.Contains("TalkingData: event 小游戏第3关失败", output);
        Assert.DoesNotContain("SetVibrator", output);
    }

    [Fact]
    public void BackKeyClosesTheNewestDialogAndExitsOnlyFromTheMiniGame()
    {
        string save = GameRun.BoardSave();
        var (code, output) = GameRun.Run(save, "wait 4", "tap SettingBtn", "wait 0.5", "key Escape", "wait 0.5", "show",
            "key Escape", "wait 0.5", "show", "tap PlayBtn", "wait 1", "key Escape", "wait 1", "show", "quit");
        string[] screens = GameRun.Shows(output);
        // The dumps are taken after the first Escape (^3), after the second (^2) and after Escape
        // on the mini-game (^1); by ^2 the popup is gone and the second press on the bare board
        // leaves the board in place.
        Assert.DoesNotContain("GameSettingPopup", screens[^2]);
        // On the board with no dialog open the key does nothing; on the mini-game screen it exits.
        Assert.Contains("Board/PlayBtn", screens[^1]);
        Assert.Equal(0, code);
        int exit = output.IndexOf("PlatformSdk: exit", StringComparison.Ordinal);
        int play = output.IndexOf("TalkingData: event 进入小游戏界面", StringComparison.Ordinal);
        // The mini-game's entry event comes after the last frame marker and the exit comes after
        // that, so the exit follows the Escape on the mini-game screen and not an earlier press;
        // the whole output is the failure message.
        Assert.True(play > output.LastIndexOf("--- frame", StringComparison.Ordinal) && exit > play, output);
    }

    [Fact]
    public void PolicyPopupOpensItsPagesAndIgnoresTheBackKey()
    {
        string save = GameRun.BoardSave(new { GamePolicyAgreed = 0 });
        // PolicyBtn and ServiceBtn open the two pages, then Escape is pressed while the policy
        // popup is still up.
        var (code, output) = GameRun.Run(save, "wait 4", "tap PolicyBtn", "tap ServiceBtn", "key Escape", "wait 1", "show", "quit");
        Assert.Equal(0, code);
        Assert.Contains("OpenURL: https://docs.example/doc/privacy-policy", output);
        Assert.Contains("OpenURL: https://docs.example/doc/terms-of-service", output);
        // After Escape the popup is still listed with its agree button, and no exit is logged.
        Assert.Contains("GamePolicyPopup(Clone)/Panel/AgreeBtn", GameRun.LastShow(output));
        Assert.DoesNotContain("PlatformSdk: exit", output);
    }

    [Fact]
    public void EditorDebugPopupAddsItsAmountsAndStartsTheTestLevel()
    {
        string save = GameRun.BoardSave();
        var (_, output) = GameRun.RunWith(save, Editor, "wait 4", "tap DebugBtn", "wait 0.5",
            "tap Glod1KBtn", "tap Glod1MBtn", "tap Glod1BBtn", "tap Gem100Btn", "tap Gem1KBtn", "tap Gem10KBtn", "wait 0.5", "show",
            "tap TestLevelBtn", "wait 1", "show", "quit");
        // Gold is kept as a decimal string: the board save's 10,000 plus 1K, 1M and 1B gives
        // 1,001,011,000.
        Assert.Equal("1001011000", GameRun.Str(save, "GameGlodRecordKey"));
        // Gems start at 0, and 100 + 1,000 + 10,000 = 11,100.
        Assert.Equal(11100, GameRun.Int(save, "GameGemRecordKey"));
        string screen = GameRun.LastShow(output);
        Assert.DoesNotContain("GameDebugPopup", screen);
        Assert.DoesNotContain("Board/PlayBtn", screen);
        // TestLevelBtn closes the debug popup and leaves the board for the play view on the save's
        // level 2.
        Assert.Contains("PlayView/Top/LevelTxt text=\"第 2 关\"", screen);

        // The settings' God and Reset follow GlobalSettingData's debug mode only, which ships off.
        (_, output) = GameRun.RunWith(save, Editor, "wait 4", "tap SettingBtn", "wait 0.5", "show", "quit");
        Assert.DoesNotContain("ResetBtn", GameRun.LastShow(output));
    }

    [Fact]
    public void EditorAutoMergesOneEqualPairEveryFourTenthsOfASecond()
    {
        // Slots 3 and 4 get level-1 hammers, which makes four level-1 hammers together with the
        // board save's two.
        string save = GameRun.BoardSave(new { CurToolViewLeve3lKey = 1, CurToolViewLeve4lKey = 1 });
        var (_, output) = GameRun.RunWith(save, Editor, "wait 4", "tap AutoBtn", "wait 0.3", "show", "wait 0.2", "show", "wait 0.4", "show", "quit");
        string[] screens = GameRun.Shows(output);
        Assert.Contains("AutoBtn/Txt text=\"AUTO : ON\"", screens[^3]);
        // At 0.3 s no pair has merged yet.
        Assert.Equal(4, GameRun.Count(screens[^3], "Level/LevelTxt text=\"1\""));
        // At 0.5 s one pair has merged, leaving two level 1s and a level 2 in Slot2.
        Assert.Equal(2, GameRun.Count(screens[^2], "Level/LevelTxt text=\"1\""));
        Assert.Contains("Slot2/Level/LevelTxt text=\"2\"", screens[^2]);
        // At 0.9 s the second pair has merged into Slot4 and no level 1 is left, which fits one
        // merge at 0.4 s and one at 0.8 s.
        Assert.Contains("Slot4/Level/LevelTxt text=\"2\"", screens[^1]);
        Assert.Equal(0, GameRun.Count(screens[^1], "Level/LevelTxt text=\"1\""));
        Assert.Equal(2, GameRun.Int(save, "CurToolMaxLevelKey"));
    }

    [Fact]
    public void DebugBuildResetWipesTheSaveAndItsFilesSoTheNextStartIsANewPlayers()
    {
        string save = GameRun.BoardSave();
        // The two files separate what the wipe removes (the .png) from what it leaves (the .txt).
        File.WriteAllText(Path.Combine(save, "old.png"), "x");
        File.WriteAllText(Path.Combine(save, "keep.txt"), "x");
        // RunIn starts the debug-mode copy; null passes no extra environment.
        var (_, output) = GameRun.RunIn(DebugBuild(), save, null, "wait 4", "tap SettingBtn", "wait 0.5", "show", "tap GodBtn", "tap ResetBtn", "tap CloseBtn", "quit");
        Assert.Contains("GameSettingPopup(Clone)/Panel/GodBtn", GameRun.LastShow(output));
        Assert.DoesNotContain("error in", output);
        Assert.False(File.Exists(Path.Combine(save, "old.png")));
        Assert.True(File.Exists(Path.Combine(save, "keep.txt")));
        // The prefs read back as a new player's: level 0, the policy not agreed and no channel id,
        // for which Str gives null.
        Assert.Equal(0, GameRun.Int(save, "CurLevelKey"));
        Assert.Equal(0, GameRun.Int(save, "GamePolicyAgreed"));
        Assert.Null(GameRun.Str(save, "GameCurChanelId"));
        // Touch stays off after the wipe until the game is started again.
        Assert.Contains("tap CloseBtn ignored: no enabled EventSystem", output);

        (_, output) = GameRun.Run(save, "wait 4", "show", "quit");
        // The next normal start opens like a first start, with the policy popup over level 1.
        Assert.Contains("GamePolicyPopup", GameRun.LastShow(output));
        Assert.Contains("PlayView/Top/LevelTxt text=\"第 1 关\"", GameRun.LastShow(output));
    }

    [Fact]
    public void CrashButtonEndsTheProcessAfterEightQuickTapsAndItsCountdown()
    {
        string save = GameRun.BoardSave();
        // Seven taps, a one-second wait, then seven more and one extra, so eight taps come in
        // quick succession.
        var taps = Enumerable.Repeat("tap CrashBtn", 7);
        var (code, output) = GameRun.Run(save, new[] { "wait 4", "tap SettingBtn", "wait 0.5" }
            .Concat(taps).Concat(new[] { "wait 1", "show" }).Concat(taps).Concat(new[] { "tap CrashBtn", "wait 1", "show", "wait 5", "show", "quit" }).ToArray());
        string[] screens = GameRun.Shows(output);
        // One second after the eighth tap the button text is still empty. Five seconds later it
        // shows the warning, and the process then ends with a non-zero code.
        Assert.Contains("Panel/CrashBtn text=\"\"", screens[^2]);
        Assert.Contains("Panel/CrashBtn text=\"即将强制崩溃！", screens[^1]);
        Assert.NotEqual(0, code);
    }

    /// A copy of the game built with GlobalSettingData's debug mode on, as a developer's build would be.
    static string DebugBuild()
    {
        // A fresh directory from NewSave serves as the root of the copied build.
        string dir = GameRun.NewSave();
        // Every file under the test's base directory is copied, keeping its relative path.
        foreach (string file in Directory.GetFiles(AppContext.BaseDirectory, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(dir, Path.GetRelativePath(AppContext.BaseDirectory, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
        string asset = Path.Combine(dir, "Resources", "GlobalSettingData.asset");
        // The replace matches only the exact text "isDebugMode": false, with one space after the
        // colon.
        File.WriteAllText(asset, File.ReadAllText(asset).Replace("\"isDebugMode\": false", "\"isDebugMode\": true"));
        return dir;
    }

    [Fact]
    public void EditorDebugPopupSetsTheLevelTypedInItsFieldAndRefusesText()
    {
        string save = GameRun.BoardSave();
        // The letters are refused with a tip and the level stays at 2; the digits are applied when
        // the popup closes.
        var (_, output) = GameRun.RunWith(save, Editor, "wait 4", "tap DebugBtn", "wait 0.5", "type LevelInput abc", "show",
            "type LevelInput 7", "tap CloseBtn", "wait 0.5", "show", "quit");
        string[] screens = GameRun.Shows(output);
        Assert.Contains("GameTipPopup(Clone) text=\"请检查输入的值！\"", screens[^2]);
        Assert.Contains("Board/PlayBtn/Txt text=\"第 2 关\"", screens[^2]);
        Assert.Contains("Board/PlayBtn/Txt text=\"第 7 关\"", screens[^1]);
        Assert.DoesNotContain("GameDebugPopup", screens[^1]);
        Assert.Equal(7, GameRun.Int(save, "CurLevelKey"));
    }
}
