/*
 * Coroutine that freezes the game and blocks input while it shows a prepare text followed by 3, 2,
 * 1. It then restores input, sets timeScale to 1 and re-enables touch.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameCountDownControl : MonoBehaviour
{
    public GameObject UiRoot;
    public Text CountText;

    private void Awake()
    {
        UiRoot.SetActive(false);
        CountText.text = "";
    }

    public IEnumerator ShowCountDownEffect()
    {
        GameTouchEventControl.m_CanTouch = false;
        // With timeScale at 0, the waits and the tween below must use real time; a scaled wait
        // would never end.
        Time.timeScale = 0;

        EventSystem tCurSystem = EventSystem.current;
        // The EventSystem is disabled so UI clicks are ignored during the countdown. If the
        // coroutine is stopped early, input and time stay frozen.
        tCurSystem.enabled = false;
        UiRoot.SetActive(true);
        CountText.text = "";

        yield return new WaitForEndOfFrame();

        string[] tTxtArray = new string[] {GameLocalization.Get("txt_countdown_prepare"), "3", "2", "1"};

        for (int i = 0; i < tTxtArray.Length; i++)
        {
            CountText.transform.localScale = Vector3.one * 4;
            CountText.text = tTxtArray[i];
            // Each text starts at four times its size and eases back to normal in 0.2 real
            // seconds.
            LeanTween.scale(CountText.gameObject, Vector3.one, 0.2f).setIgnoreTimeScale(true).setEaseOutBack();
            yield return new WaitForSecondsRealtime(1f);
        }

        UiRoot.SetActive(false);
        CountText.text = "";
        tCurSystem.enabled = true;
        Time.timeScale = 1;
        GameTouchEventControl.m_CanTouch = true;
    }
}
