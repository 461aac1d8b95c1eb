using System;
using UnityEngine;

/// <summary>
/// Tab button of the task and store popups. A click reports the tab's LabelType to the popup,
/// which then marks the selected tab through ChangeStatus.
/// </summary>
public class GameLabelButton : GameUINormalButton
{
    [SerializeField]
    private LabelType m_LabelType;

    /// <summary>
    /// Highlight shown while this tab is the selected one.
    /// </summary>
    [SerializeField]
    private GameObject m_SelectedObj;

    [SerializeField]
    private GameObject m_RedPoint;

    public Action<LabelType> OnLabelBtnClick;

    public LabelType LabelType
    {
        get { return m_LabelType; }
    }

    /// <summary>
    /// The red dot starts hidden; subclasses set it right after this.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        SetRedPoint(false);
    }

    public void ChangeStatus(bool selected)
    {
        m_SelectedObj.SetActive(selected);
    }

    protected void SetRedPoint(bool show)
    {
        m_RedPoint.SetActive(show);
    }

    protected override void OnClick()
    {
        base.OnClick();
        if (OnLabelBtnClick != null)
        {
            OnLabelBtnClick(m_LabelType);
        }
    }
}
