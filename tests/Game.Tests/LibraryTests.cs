/*
 * Exercises single components and popups in-process. Each test builds GameObjects inside
 * EngineLoop.Build, moves time forward with the driver's wait command, then checks private fields,
 * PlayerPrefs, scene names or the text of Driver.Show. The constructor gives every test a fresh
 * save directory and a reset driver. The engine collection runs these tests one at a time because
 * they change process-wide state such as Time.timeScale, Screen size, PlayerPrefs and Console.Out.
 * Helpers read serialized fields by reflection, so renaming such a field breaks a test at run
 * time, not at compile time.
 */
using System.Reflection;
using DrasaNex;
using TC.Shader;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests;

/// <summary>
/// Turning off parallel runs matters because these tests set statics (Time.timeScale,
/// Screen.width/height, Console.Out, registered scenes); two tests running together would read each
/// other's values.
/// </summary>
[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection { }

/// The parts nothing in the game places (and the popup nothing opens), put on objects through the engine stand-in in-process.
[Collection("engine")]
public class LibraryTests : GameTest
{
    /// <summary>
    /// Every test starts from its own new save directory and a reset, re-initialised driver. The
    /// time scale goes back to 1 because several tests set it to 0.
    /// </summary>
    public LibraryTests()
    {
        Environment.SetEnvironmentVariable("GAME_SAVE_DIR", GameRun.NewSave());
        Driver.Reset();
        Driver.Init();
        Time.timeScale = 1;
    }

    /// <summary>
    /// The object also gets a RectTransform, so UI components have one. Its name defaults to the
    /// type name, which is the name driver paths use. go is assigned inside the lambda and read
    /// after Build returns, so Build must have run the lambda by then.
    /// </summary>
    static T Make<T>(string name = null) where T : Component
    {
        GameObject go = null;
        EngineLoop.Build(() => go = new GameObject(name ?? typeof(T).Name, typeof(RectTransform), typeof(T)));
        return go.GetComponent<T>();
    }

    /// <summary>
    /// Uses the invariant culture so that 0.5 is sent as "0.5" and never "0,5" under a
    /// comma-decimal locale.
    /// </summary>
    static void Wait(float seconds) => Driver.Execute("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));

    /// <summary>
    /// Looks the field up by exact name, public or not. A missing name makes GetField return null,
    /// which throws here, and a wrong T throws InvalidCastException.
    /// </summary>
    static T Field<T>(object target, string name) =>
        (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);

    /// <summary>
    /// An EventSystem is created next to the prefab so its UI has one. The prefab is instantiated
    /// under a new Canvas with worldPositionStays false, which keeps its local layout. The
    /// instance's name ends in "(Clone)", as the paths in the tests expect.
    /// </summary>
    static GameObject Loaded(string path)
    {
        GameObject go = null;
        EngineLoop.Build(() =>
        {
            new GameObject("EventSystem", typeof(EventSystem));
            go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(path), new GameObject("Canvas", typeof(RectTransform)).transform, false);
        });
        return go;
    }

    [Fact]
    public void PrizePopupTradesKeysForGiftCoinsThenReturnsToTheBoard()
    {
        // Console output is captured for the whole test and restored in finally. The last
        // assertion then fails if anything logged contains "Exception:".
        var log = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(log);
        try
        {
            // These prefs are set before the scene loads: policy agreed, level 2, and 2 under
            // GameCurGlodCountSaveKey. The popup shows that count as Key2, and the test expects it
            // to fall to 0.
            PlayerPrefs.SetInt("GamePolicyAgreed", 1);
            PlayerPrefs.SetInt("CurLevelKey", 2);
            PlayerPrefs.SetInt("GameCurGlodCountSaveKey", 2);
            // The builder is registered under "Game" before LoadScene looks the scene up by that
            // name. Three seconds lets the scene start.
            SceneManager.RegisterScene("Game", Program.BuildGame);
            SceneManager.LoadScene("Game");
            Wait(3);
            GameObject board = Driver.Find("Canvas/Board");
            board.SetActive(false);
            // The mini-game's object is active while it is on.
            var control = (GameControl)UnityEngine.Object.FindObjectOfType(typeof(GameControl), true);
            control.gameObject.SetActive(true);
            // The popup is created as a sibling of the hidden board, under the same parent.
            var popup = UnityEngine.Object.Instantiate(Resources.Load<GamePrizePopup>("GamePrizePopup"), board.transform.parent, false);
            // The prefab cannot name the scene's GameControl, so the stand-in gave it a blank one: the scene's takes its place.
            FieldInfo field = typeof(GamePrizePopup).GetField("m_GameControl", BindingFlags.Instance | BindingFlags.NonPublic);
            UnityEngine.Object.DestroyImmediate(((Component)field.GetValue(popup)).gameObject);
            field.SetValue(popup, control);
            popup.ShowPopup();
            Wait(0.1f);
            Assert.Contains("Keys/Key2", Driver.Show());
            // The expected total is the starting coins plus each gift's private m_CoinCount, read
            // before its tap. Each tap gets 1.5 s for its reward to land.
            int coins = GameRecordData.Instance.Coin;
            foreach (string gift in new[] { "Gift1", "Gift2" })
            {
                coins += Field<int>(Driver.Find(gift).GetComponent<GameGiftButton>(), "m_CoinCount");
                Driver.Execute("tap " + gift);
                Wait(1.5f);
            }
            string shown = Driver.Show();
            // After both gifts, the popup's coin text and the record both equal that total. The
            // saved count is 0, Key1 is gone, Gift3 is no longer in its Normal state, and WatchAD
            // is shown.
            Assert.Equal(coins.ToString(), Driver.Find("GamePrizePopup/Coin/Txt").GetComponent<Text>().text);
            Assert.Equal(coins, GameRecordData.Instance.Coin);
            Assert.Equal(0, PlayerPrefs.GetInt("GameCurGlodCountSaveKey"));
            Assert.DoesNotContain("Keys/Key1", shown);
            Assert.DoesNotContain("Normal/Gift3", shown);
            Assert.Contains("GamePrizePopup(Clone)/WatchAD", shown);
            // NoThanksBtn hides the popup, shows the board again and turns the mini-game's object
            // off, as the three assertions below check.
            Driver.Execute("tap NoThanksBtn");
            Wait(0.5f);
            Assert.False(popup.gameObject.activeSelf);
            Assert.True(board.activeSelf);
            Assert.False(control.gameObject.activeSelf);
        }
        finally { Console.SetOut(old); }
        // Checked after Console.Out is restored, once the log holds everything written during the
        // test.
        Assert.DoesNotContain("Exception:", log.ToString());
    }

    [Fact]
    public void CollectionPopupShowsItsCategoryAndCloses()
    {
        // Init is called on the category view by hand after ShowPopup. The prefab's category then
        // holds exactly two GameItemView children. The close tap deactivates the popup with no
        // wait.
        GameObject go = Loaded("GameCollectionPopup");
        go.GetComponent<GameCollectionPopup>().ShowPopup();
        go.GetComponentInChildren<GameItemCategoryView>().Init();
        Wait(0.1f);
        Assert.Equal(2, go.GetComponentsInChildren<GameItemView>().Length);
        Assert.Contains("GameCollectionPopup(Clone)/Panel/Category/Item2/Icon", Driver.Show());
        Driver.Execute("tap GameCollectionPopup/Panel/CloseBtn");
        Assert.False(go.activeSelf);
    }

    /// <summary>
    /// _mainRoot is deactivated right away, so each popup test starts closed and can time
    /// ShowPopup's animation from zero. Wait(0.1f) lets the new object run its first frames.
    /// </summary>
    static T Popup<T>() where T : PopupBase
    {
        T popup = Make<T>();
        Field<GameObject>(popup, "_mainRoot").SetActive(false);
        Wait(0.1f);
        return popup;
    }

    [Fact]
    public void ScorePopupKeepsTheBestScoreAndItsButtonsLeaveForStart()
    {
        // Start gets a trivial builder so the popup's buttons have a scene to load.
        SceneManager.RegisterScene("Start", () => new GameObject("StartRoot"));
        PlayerPrefs.SetInt("TopScore", 40);
        ScorePopup popup = Popup<ScorePopup>();
        // A score of 25 under the saved best of 40 leaves both the record text and TopScore at 40.
        // A later 55 replaces TopScore.
        popup.SetCurScore(25);
        Assert.Equal("Record:40", Field<Text>(popup, "_recordScore").text);
        Assert.Equal(40, PlayerPrefs.GetInt("TopScore"));
        popup.SetCurScore(55);
        Assert.Equal(55, PlayerPrefs.GetInt("TopScore"));
        popup.ShowPopup();
        Wait(0.3f);
        // OK is clicked 0.3 s after ShowPopup, and 0.1 s later the active scene name is still null
        // or empty. The mask is clicked at about 0.8 s, and 0.1 s later Start is active.
        Field<Button>(popup, "_OkButton").onClick.Invoke();
        Wait(0.1f);
        Assert.Equal("", SceneManager.GetActiveScene().name ?? "");
        Wait(0.4f);
        Field<Button>(popup, "_maskButton").onClick.Invoke();
        Wait(0.1f);
        Assert.Equal("Start", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PausePopupStopsTimeOnceOpenAndRestartsItOnClose()
    {
        SceneManager.RegisterScene("Start", () => new GameObject("StartRoot"));
        PausePopup popup = Popup<PausePopup>();
        GameObject root = Field<GameObject>(popup, "_mainRoot");
        popup.ShowPopup();
        Wait(0.3f);
        // At 0.3 s the root is part-way through scaling up and time still runs. By 0.7 s it is at
        // full scale and Time.timeScale is 0, so time stops only after the opening animation.
        Assert.InRange(root.transform.localScale.x, 0.1f, 0.99f);
        Assert.Equal(1, Time.timeScale);
        Wait(0.4f);
        Assert.Equal(Vector3.one, root.transform.localScale);
        Assert.Equal(0, Time.timeScale);
        // Closing sets time back to 1 and deactivates the root within 0.7 s. ExitScene after a
        // second show also leaves timeScale 1 while Start loads, so the next scene isn't frozen.
        popup.ClosePopup();
        Wait(0.7f);
        Assert.False(root.activeSelf);
        Assert.Equal(1, Time.timeScale);
        popup.ShowPopup();
        Wait(0.7f);
        popup.ExitScene();
        Wait(0.1f);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Start", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TutorialPopupIgnoresTheMaskForASecondThenCloses()
    {
        // The first MaskBtnClick, 1 s after ShowPopup, leaves the root active. A second click 0.7
        // s later closes it within another 0.7 s.
        TurorialPopup popup = Popup<TurorialPopup>();
        GameObject root = Field<GameObject>(popup, "_mainRoot");
        popup.ShowPopup();
        Wait(1f);
        popup.MaskBtnClick();
        Wait(0.7f);
        Assert.True(root.activeSelf);
        popup.MaskBtnClick();
        Wait(0.7f);
        Assert.False(root.activeSelf);
    }

    [Fact]
    public void AdaptersPlaceTheirTargetsForTheScreensRatio()
    {
        // GameScreen.Ratio follows Screen: 1080×2340 gives Ratio_19_5_9 and 1536×2048 gives
        // Ratio_4_3. finally restores 1080×1920 (16:9) because Screen is shared with other tests.
        Screen.width = 1080;
        Screen.height = 2340;
        try
        {
            Assert.Equal(Game.ScreenRatio.Ratio_19_5_9, Game.GameScreen.Ratio);
            Screen.width = 1536;
            Screen.height = 2048;
            Assert.Equal(Game.ScreenRatio.Ratio_4_3, Game.GameScreen.Ratio);
            UIAdaptPosition item = null, onStart = null;
            UIAdapterControl control = null;
            EngineLoop.Build(() =>
            {
                control = new GameObject("Adapter", typeof(UIAdapterControl)).GetComponent<UIAdapterControl>();
                item = new GameObject("Item", typeof(UIAdaptPosition)).GetComponent<UIAdaptPosition>();
                onStart = new GameObject("OnStart", typeof(UIAdaptPosition)).GetComponent<UIAdaptPosition>();
                foreach (var p in new[] { item, onStart })
                {
                    p.target = new GameObject("Target");
                    p.Positions = new[]
                    {
                        new UIRatioPosition { ratio = Game.ScreenRatio.Ratio_16_9, postion = new Vector3(0, 10, 0) },
                        new UIRatioPosition { ratio = Game.ScreenRatio.Ratio_4_3, postion = new Vector3(0, 40, 0) },
                    };
                }
                // item is listed in the control and has PlayOnStart off, so its target stays at
                // zero until UpdateUI. onStart is in no control and places its target itself,
                // using the 4:3 entry (y 40).
                item.PlayOnStart = false;
                control.m_AdaptItems = new IUIAdaptItem[] { item };
            });
            Wait(0.1f);
            Assert.Equal(new Vector3(0, 40, 0), onStart.target.transform.localPosition);
            Assert.Equal(Vector3.zero, item.target.transform.localPosition);
            // Switching to 1080×1920, which is 16:9, and calling UpdateUI moves the controlled
            // target to the 16:9 entry, y 10.
            Screen.width = 1080;
            Screen.height = 1920;
            control.UpdateUI();
            Assert.Equal(new Vector3(0, 10, 0), item.target.transform.localPosition);
        }
        finally
        {
            Screen.width = 1080;
            Screen.height = 1920;
        }
    }

    [Fact]
    public void ScrollHelperSnapsTheNearestChildToItsCentre()
    {
        // Three items sit at local x 0, 300 and 600. Centring item i puts the content at x =
        // -300·i, so InitScroll(1) gives -300.
        NorsalixScrollRectHelper helper = null;
        Transform content = null;
        EngineLoop.Build(() =>
        {
            helper = new GameObject("Scroll", typeof(RectTransform), typeof(ScrollRect), typeof(NorsalixScrollRectHelper)).GetComponent<NorsalixScrollRectHelper>();
            content = new GameObject("Content", typeof(RectTransform)).transform;
            content.SetParent(helper.transform, false);
            for (int i = 0; i < 3; i++) new GameObject("Item" + i, typeof(RectTransform)).transform.SetParent(content, false);
            for (int i = 0; i < 3; i++) content.GetChild(i).localPosition = new Vector3(300 * i, 0, 0);
            helper.GetComponent<ScrollRect>().content = (RectTransform)content;
        });
        var items = new List<int>();
        // Each current-item change is appended. The expected sequence 1, 2, 2, 1 comes from
        // InitScroll(1), two MovePos(1) calls that both report 2 (the content stops at -600, the
        // last item), then the drag snapping back to 1.
        helper.curItemChangeAc = items.Add;
        helper.InitScroll(1);
        Assert.Equal(-300, content.position.x, 2);
        helper.MovePos(1);
        helper.MovePos(1);
        Wait(2);
        Assert.Equal(-600, content.position.x, 2);
        // -320 is nearest to item 1 at -300. The drag callbacks get null event data, so they must
        // not read it. Ending the drag turns inertia off and animates the snap within 2 s.
        content.position = new Vector3(-320, 0, 0);
        helper.OnBeginDrag(null);
        helper.OnEndDrag(null);
        Assert.False(helper.GetComponent<ScrollRect>().inertia);
        Wait(2);
        Assert.Equal(-300, content.position.x, 2);
        Assert.Equal(new[] { 1, 2, 2, 1 }, items);
    }

    [Fact]
    public void RotateByAxisSpinsInUnscaledTime()
    {
        // With timeScale 0, half a second still turns the object 60° about y. That means the
        // default spin runs on unscaled time at 120° a second.
        NorsalixRotateByAxis spin = Make<NorsalixRotateByAxis>();
        Time.timeScale = 0;
        Wait(0.5f);
        Assert.Equal(60, spin.transform.localEulerAngles.y, 1);
    }


    [Fact]
    public void PriceLockStaysLockedWhateverRefreshes()
    {
        // A lockType 0 item priced 30 is locked and shows its panel and "30". TryUnlock plus a
        // store refresh leave it locked, with nothing in tempUnlockedList. A price of 0 counts as
        // unlocked and hides the panel.
        NorsalixLockStateHelper helper = Make<NorsalixLockStateHelper>();
        helper.pricePanel = new GameObject("Price");
        helper.priceText = Make<Text>("PriceTxt");
        helper.InitLockData(new LockStateData { lockType = 0, price = 30, uniqId = "hammer_9" });
        Assert.True(helper.IsLocked());
        Assert.True(helper.pricePanel.activeSelf);
        Assert.Equal("30", helper.priceText.text);
        helper.TryUnlock();
        NorsalixEvents.refreshStoreItemEvent();
        Assert.True(helper.IsLocked());
        Assert.Empty(GameData.Instance.tempUnlockedList);
        helper.InitLockData(new LockStateData { lockType = 0, price = 0, uniqId = "free" });
        Assert.False(helper.IsLocked());
        Assert.False(helper.pricePanel.activeSelf);
    }

    [Fact]
    public void StorePopupViewPopsInAndOutEvenWhilePaused()
    {
        // The view is built while timeScale is 0. After 0.1 s the scale parent is still growing,
        // the restore button is hidden, and uiParent has been moved under scaleParent. By 0.5 s
        // the scale is 1, so the pop-in runs on unscaled time.
        NorsalixStorePopupView view = null;
        EngineLoop.Build(() =>
        {
            view = new GameObject("Store", typeof(NorsalixStorePopupView)).GetComponent<NorsalixStorePopupView>();
            view.scaleParent = new GameObject("Scale");
            view.uiParent = new GameObject("Ui");
            view.restoreButton = new GameObject("RestoreButton");
            view.scaleParent.transform.SetParent(view.transform, false);
            view.restoreButton.transform.SetParent(view.uiParent.transform, false);
        });
        Time.timeScale = 0;
        Wait(0.1f);
        Assert.InRange(view.scaleParent.transform.localScale.x, 0f, 0.95f);
        Assert.False(view.restoreButton.activeSelf);
        Assert.Same(view.scaleParent.transform, view.uiParent.transform.parent);
        Wait(0.4f);
        Assert.Equal(1, view.scaleParent.transform.localScale.x, 3);
        // DisappearPopupView destroys the view within 0.5 s. view == null uses Unity's overloaded
        // equality, which is true for destroyed objects.
        view.DisappearPopupView();
        Wait(0.5f);
        Assert.True(view == null);
    }

    [Fact]
    public void ShaderGroupsNameTheSubPropertiesOfEnabledKeywords()
    {
        // GetEnabledSubNames returns null while a group's keywords are off. With _RIM_ON on, the
        // toggle returns all its sub-names. The keyword group returns only the entry for the
        // enabled _MODE_B, and still does so on a copy made with new Material.
        var material = new Material(Shader.Find("TC/Standard"));
        var toggle = new TCTogglePropertyGroup { MainKeyword = "_RIM_ON", SubNames = new[] { "_RimColor", "_RimPower" } };
        var keyword = new TCKeywordPropertyGroup { SubNames = new Dictionary<string, string[]> { ["_MODE_A"] = new[] { "_A" }, ["_MODE_B"] = new[] { "_B" } } };
        Assert.Null(toggle.GetEnabledSubNames(material));
        Assert.Null(keyword.GetEnabledSubNames(material));
        material.EnableKeyword("_RIM_ON");
        material.EnableKeyword("_MODE_B");
        Assert.Equal(new[] { "_RimColor", "_RimPower" }, toggle.GetEnabledSubNames(material));
        Assert.Equal(new[] { "_B" }, keyword.GetEnabledSubNames(new Material(material)));
    }

    [Fact]
    public void FileSyncSettingsLoadFromTheirAsset()
    {
        // Instance loads its settings asset. The object name and the false EnableSync both come
        // from that asset.
        FileSyncTool.ComFileSyncTool tool = FileSyncTool.ComFileSyncTool.Instance;
        Assert.NotNull(tool);
        Assert.Equal("_ComFileSyncTool", tool.name);
        Assert.False(tool.EnableSync);
    }

    [Fact]
    public void JavaSideIsCalledForAdsAndVibration()
    {
        // Java calls are written to the console as text, so the test captures the log and checks
        // class, method and arguments. The loader's constructor is non-public, so reflection
        // builds it around a Java object.
        var log = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(log);
        try
        {
            var java = new AndroidJavaObject("com.union.AdLoader");
            var loader = (EvvoRia.Union.AdLoader)Activator.CreateInstance(typeof(EvvoRia.Union.AdLoader), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { java }, null);
            loader.loadAd();
            GameExtensions.SetVibratorAndroid("Item", new long[] { 0, 30 });
        }
        finally { Console.SetOut(old); }
        string text = log.ToString();
        Assert.Contains("AndroidJava com.union.AdLoader.loadAd()", text);
        Assert.Contains("zalvivia.com.gameextensions.UnityGameExtensions.GetInstance(Item)", text);
        // The vibration pattern is logged as [0,30] with a repeat of -1.
        Assert.Contains(".SetVibrator([0,30], -1)", text);
    }

    [Fact]
    public void YellowItemReportsThePlayersHitAndLeavesPastTheStart()
    {
        // The hammer is tagged Player and starts 5 units above the item. Its Rigidbody lets the
        // two box colliders raise trigger events when it moves onto the item, and the one hit
        // reports the item's own GameObject.
        GameYellowItem item = null;
        GameObject hammer = null;
        EngineLoop.Build(() =>
        {
            item = new GameObject("Yellow", typeof(BoxCollider), typeof(GameYellowItem)).GetComponent<GameYellowItem>();
            hammer = new GameObject("Hammer", typeof(BoxCollider), typeof(Rigidbody));
            hammer.tag = "Player";
            hammer.transform.position = new Vector3(0, 5, 0);
        });
        item.Init(null, 2f);
        var hits = new List<GameObject>();
        GameItemBase gone = null;
        item.ItemTriggerEnter = (type, go) => hits.Add(go);
        item.DestoryedAction = i => gone = i;
        Wait(0.1f);
        hammer.transform.position = Vector3.zero;
        Wait(0.1f);
        Assert.Equal(new[] { item.gameObject }, hits);
        // Moving the item to z 2.5, past the 2 given to Init, makes it report itself through
        // DestoryedAction within 0.1 s.
        item.transform.position = new Vector3(0, 0, 2.5f);
        Wait(0.1f);
        Assert.Same(item, gone);
    }
}
