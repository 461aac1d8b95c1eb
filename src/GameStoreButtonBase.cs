using UnityEngine;

/// <summary>
/// Buy button of a store hammer row. A bought hammer goes to the first free slot of the merge
/// board, which is open behind the store.
/// </summary>
public abstract class GameStoreButtonBase : GameUINormalButton
{
    protected MixtureGameControl m_MixtureGameControl;

    private void Awake()
    {
        m_MixtureGameControl = FindObjectOfType<MixtureGameControl>();
    }

    /// <summary>
    /// Checked before anything is charged; with the board full it shows a tip and returns false.
    /// </summary>
    protected bool CheckHaveToolView()
    {
        if (m_MixtureGameControl != null && m_MixtureGameControl.IsToolViewFree())
        {
            return true;
        }
        GameTipManage.Instance.CreateTipPopup("没有空余格子！");
        return false;
    }
}
