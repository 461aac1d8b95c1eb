/*
 * Debug popup that edits live game state. Buttons add fixed amounts of gold or gems. Public Set…
 * handlers parse text into the current level, four debug item ids, a debug tool level and a gold
 * speed factor, and a test button raises debug mode and hides the merge game. Init fills the
 * fields from current values and wires the buttons. In every handler, input that fails to parse
 * leaves the value unchanged and shows a tip popup instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameDebugPopup : GamePopupBase
{
    [SerializeField]
    private InputField m_LevelInput;

    [SerializeField]
    private GameUINormalButton m_1KBtn;
    [SerializeField]
    private GameUINormalButton m_1MBtn;
    [SerializeField]
    private GameUINormalButton m_1BBtn;

    [SerializeField]
    private GameUINormalButton m_100Btn;
    [SerializeField]
    private GameUINormalButton m_1000Btn;
    [SerializeField]
    private GameUINormalButton m_10000Btn;


    [SerializeField]
    private InputField m_Item01;
    [SerializeField]
    private InputField m_Item02;
    [SerializeField]
    private InputField m_Item03;
    [SerializeField]
    private InputField m_Item04;
    [SerializeField]
    private InputField m_Tool;
    [SerializeField]
    private GameUINormalButton m_TestLevelBtn;


    [SerializeField]
    private InputField m_GlodSpeed;

    /// <summary>
    /// Init is called right after loading, so the fields show current values and the button clicks
    /// are wired before the popup is used.
    /// </summary>
    public static GameDebugPopup Create(Transform parent)
    {
        GameDebugPopup popup = GameLoadTool.Instantiate<GameDebugPopup>("Debug/GameDebugPopup", parent);
        popup.Init();
        return popup;
    }

    protected override void Init()
    {
        base.Init();
        m_LevelInput.text = GameRecordData.Instance.CurLevel.ToString();
        // The gold buttons add 1,000, 1,000,000 and 1,000,000,000; the gem buttons below add 100,
        // 1,000 and 10,000.
        m_1KBtn.OnUINormalBtnClick = On1KBtnClick;
        m_1MBtn.OnUINormalBtnClick = On1MBtnClick;
        m_1BBtn.OnUINormalBtnClick = On1BBtnClick;

        m_100Btn.OnUINormalBtnClick = On100BtnClick;
        m_1000Btn.OnUINormalBtnClick = On1000BtnClick;
        m_10000Btn.OnUINormalBtnClick = On10000BtnClick;

        InitTestLevel();
        InitGlodSpeed();
    }

    public void SetInputLevel(string level)
    {
        Debug.LogError(level);
        int result;
        // On success the GameStartButton in the scene is found and redrawn so it shows the new
        // level; text such as "abc" changes nothing but the tip.
        if (int.TryParse(level, out result))
        {
            GameRecordData.Instance.CurLevel = result;
            var startButton = FindObjectOfType<GameStartButton>();
            startButton.UpdateUI();
        }
        else
        {
            GameTipManage.Instance.CreateTipPopup("请检查输入的值！");
        }
    }

    void On1KBtnClick()
    {
        GameGlodRecordData.Instantiate.AddGlod(1000);
    }

    void On1MBtnClick()
    {
        GameGlodRecordData.Instantiate.AddGlod(1000000);
    }
    void On1BBtnClick()
    {
        GameGlodRecordData.Instantiate.AddGlod(1000000000);
    }
    public void ClearCoins()
    {
        // Assigns gold straight to zero rather than going through AddGlod.
        GameGlodRecordData.Instantiate.Glod = 0;
    }
    
    
    void On100BtnClick()
    {
        GameGemRecordData.Instantiate.AddGem(100);
    }

    void On1000BtnClick()
    {
        GameGemRecordData.Instantiate.AddGem(1000);
    }

    void On10000BtnClick()
    {
        GameGemRecordData.Instantiate.AddGem(10000);
    }
    
    /// <summary>
    /// 配置指定关卡
    /// </summary>
    void InitTestLevel()
    {
        // Reads indices 0 to 3, so DebugItemIds needs at least four entries; each field pairs with
        // one index, as in the SetInputItem setters.
        m_Item01.text = GameData.Instance.DebugItemIds[0].ToString();
        m_Item02.text = GameData.Instance.DebugItemIds[1].ToString();
        m_Item03.text = GameData.Instance.DebugItemIds[2].ToString();
        m_Item04.text = GameData.Instance.DebugItemIds[3].ToString();
        m_Tool.text = GameData.Instance.DebugToolLevel.ToString();
        m_TestLevelBtn.OnUINormalBtnClick = OnTestLevel;
    }
    /// <summary>
    /// Each item setter writes one fixed slot: typing "12" in the second field sets DebugItemIds[1]
    /// to 12.
    /// </summary>
    public void SetInputItem01(string id)
    {
        Debug.LogError(id);
        int idResult;
        if (int.TryParse(id, out idResult))
        {
            GameData.Instance.DebugItemIds[0] = idResult;
        }
        else
        {
            GameTipManage.Instance.CreateTipPopup("请检查输入的值！");
        }
    }

    public void SetInputItem02(string id)
    {
        Debug.LogError(id);
        int idResult;
        if (int.TryParse(id, out idResult))
        {
            GameData.Instance.DebugItemIds[1] = idResult;
        }
        else
        {
            GameTipManage.Instance.CreateTipPopup("请检查输入的值！");
        }
    }
    public void SetInputItem03(string id)
    {
        Debug.LogError(id);
        int idResult;
        if (int.TryParse(id, out idResult))
        {
            GameData.Instance.DebugItemIds[2] = idResult;
        }
        else
        {
            GameTipManage.Instance.CreateTipPopup("请检查输入的值！");
        }
    }
    public void SetInputItem04(string id)
    {
        Debug.LogError(id);
        int idResult;
        if (int.TryParse(id, out idResult))
        {
            GameData.Instance.DebugItemIds[3] = idResult;
        }
        else
        {
            GameTipManage.Instance.CreateTipPopup("请检查输入的值！");
        }
    }

    public void SetInputTool(string level)
    {
        Debug.LogError(level);
        int result;
        if (int.TryParse(level, out result))
        {
            GameData.Instance.DebugToolLevel = result;
        }
        else
        {
            GameTipManage.Instance.CreateTipPopup("请检查输入的值！");
        }
    }

    private void OnTestLevel()
    {
        // TestDebug is raised before HideMixtureGame runs, so code run by that call can already
        // read it; the popup then closes itself.
        GameData.Instance.TestDebug = true;
        var mixtureGameControl = FindObjectOfType<MixtureGameControl>();
        mixtureGameControl.HideMixtureGame();
        OnCloseButtonClick();
    }
    /// <summary>
    /// 配置加速系数
    /// </summary>
    void InitGlodSpeed()
    {
        m_GlodSpeed.text = GameData.Instance.GlodSpeed.ToString();
    }

    /// <summary>
    /// Sets the multiplier on every hammer's gold per second (GameData.GlodSpeed); 0 stops the payouts.
    /// </summary>
    public void SetGlodSpeed(string speed)
    {
        Debug.LogError(speed);
        int speedResult;
        // Only whole numbers parse, so "1.5" is rejected with the tip, while "0" or a negative
        // value is stored as given.
        if (int.TryParse(speed, out speedResult))
        {
            GameData.Instance.GlodSpeed = speedResult;
        }
        else
        {
            GameTipManage.Instance.CreateTipPopup("请检查输入的值！");
        }
    }
}
