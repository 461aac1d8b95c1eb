/*
 * Shows a panel and wires its close button to hide it again. Init runs on every ShowPopup, so the
 * click handler is replaced rather than stacked.
 */
using UnityEngine;
using DrasaNex;
public class GameCollectionPopup : MonoBehaviour
{
    [SerializeField]
    private GameUINormalButton m_CloseBtn;

    public void ShowPopup()
    {
        Init();
        gameObject.SetActive(true);
    }

    private void Init()
    {
        m_CloseBtn.OnUINormalBtnClick = OnCloseBtnClick;
    }

    private void OnCloseBtnClick()
    {
        gameObject.SetActive(false);
    }
}
