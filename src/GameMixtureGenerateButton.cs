using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The merge board's buy button. It shows the hammer it will buy and that level's current gold
/// price; the board charges and places it. Its object also carries the Canvas the tutorial
/// raises.
/// </summary>
public class GameMixtureGenerateButton : GameUINormalButton
{
    [SerializeField]
    private Image m_IconImg;

    [SerializeField]
    private Text m_LevelTxt;

    [SerializeField]
    private Text m_GlodTxt;

    protected override void Init()
    {
        base.Init();
        UpdateUI();
        // A store purchase can raise the price shown here, so every gold change refreshes it.
        GameActionLibrary.OnChangeGlod += OnChangeGlod;
    }

    private void OnDestroy()
    {
        GameActionLibrary.OnChangeGlod -= OnChangeGlod;
    }

    private void OnChangeGlod(bool add)
    {
        UpdateGlod();
    }

    public void UpdateUI()
    {
        SetGenerateToolLevel();
        UpdateGlod();
    }

    /// <summary>
    /// Saves the buy level, four below the best hammer and at least 1 (ToolItemData.CurGenerateLevel),
    /// as the GameToolRecordData.CurGenerateLevel that purchases and gift boxes read, and shows it.
    /// </summary>
    public void SetGenerateToolLevel()
    {
        GameToolRecordData.Instantiate.CurGenerateLevel = GameGLDData.Instantiate.ToolItemDatas.CurGenerateLevel;
        ToolItemBaseData tData = GameGLDData.Instantiate.ToolItemDatas.GetToolBaseData(GameToolRecordData.Instantiate.CurGenerateLevel);
        m_IconImg.sprite = Resources.Load<Sprite>(tData.IconPath);
        m_LevelTxt.text = tData.ToolLevel.ToString();
    }

    public void UpdateGlod()
    {
        ToolItemBaseData tData = GameGLDData.Instantiate.ToolItemDatas.GetToolBaseData(GameToolRecordData.Instantiate.CurGenerateLevel);
        m_GlodTxt.text = GameData.Instance.GetNumStr(GameGlodRecordData.Instantiate.GetLevelCurGlod(tData.ToolLevel));
    }
}
