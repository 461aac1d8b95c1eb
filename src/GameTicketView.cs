/*
 * Shows the ticket count as "X" plus the number and follows the OnChangeTicket event: a rise plays
 * a short pop and swaps the text mid-pop, a drop redraws at once. The handler is added in Start
 * and removed in OnDestroy. OnEnable redraws so the label catches up after being hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameTicketView : MonoBehaviour 
{
    [SerializeField]
    private Text m_TicketTxt;

    private Coroutine m_TicketEffectCoro;

	void Start () 
    {
        UpdateTicket();
        GameActionLibrary.OnChangeTicket += ChangeTicket;
	}
	
    void OnDestroy()
    {
        GameActionLibrary.OnChangeTicket -= ChangeTicket;
    }

    void OnEnable()
    {
        UpdateTicket();
    }
    

    private void ChangeTicket(bool isUp)
    {
        if (isUp)
        {
            // Stopping a running pop first keeps two quick gains from overlapping their scale
            // tweens.
            if (m_TicketEffectCoro != null)
            {
                StopCoroutine(m_TicketEffectCoro);
                m_TicketEffectCoro = null;
            }
            // StartCoroutine fails on an inactive object; OnEnable redraws the count instead.
            if (gameObject.activeInHierarchy)
            {
                m_TicketEffectCoro =StartCoroutine(ShowTicketEffect());
            }
        }
        else
        {
            UpdateTicket();
        }
    }

    private void UpdateTicket()
    {
        m_TicketTxt.text = "X"+GameTicketRecordData.Instance.Ticket.ToString();
    }

    public IEnumerator ShowTicketEffect()
    {
        LeanTween.scale(m_TicketTxt.gameObject, Vector3.one * 1.2f, 0.1f);
        // The text changes while the label is at 1.2x, then shrinks back to normal size.
        yield return new WaitForSeconds(0.15f);
        UpdateTicket();
        LeanTween.scale(m_TicketTxt.gameObject, Vector3.one , 0.1f);
        yield return new WaitForSeconds(0.1f);
    }
}
