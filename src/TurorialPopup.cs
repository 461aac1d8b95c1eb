/*
 * Tutorial popup that ignores mask clicks until one second after its show animation completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TurorialPopup : PopupBase
{
    

    private bool m_CanClose;

    protected override void OnShow() {
        base.OnShow();

        StartCoroutine(WaitForClose());
    }

    IEnumerator WaitForClose()
    {
        // WaitForSeconds uses scaled time, so with timeScale at 0 the popup never becomes
        // closable.
        yield return new WaitForSeconds(1f);
        m_CanClose = true;
    }

    public void MaskBtnClick()
    {
        if (!m_CanClose)
        {
            return;
        }
        ClosePopup();
    }
}
