/*
 * On Start, shows the splash for 2 seconds and then hides it. It then tweens the fill bar from 0
 * to a random value in 0.5 s and loads the "Game" scene one second later. The bar never reaches
 * full.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class GameLoadingView : MonoBehaviour
{
    [SerializeField]
    private Image m_FillImg;


    [SerializeField]
    private GameObject m_SplashObj;


    private void Start()
    {
        Init();
    }

    private void Init()
    {
        m_FillImg.fillAmount = 0f;
        gameObject.SetActive(true);

        StartCoroutine(ShowLoadingEffect());
    }

    IEnumerator ShowLoadingEffect()
    {
        int splashWaitTime = 2;

        yield return new WaitForSeconds(splashWaitTime);

        m_SplashObj.SetActive(false);

        // Ranges over 76 to 89, because the integer upper bound is excluded. Divided by 100, this
        // gives a fill between 0.76 and 0.89.
        int loadTargetValue = Random.Range(76, 90);

        LeanTween.value(0, loadTargetValue, 0.5f).setOnUpdate((float value) =>
        {
            m_FillImg.fillAmount = value / 100f;
        });

        yield return new WaitForSeconds(1);

        SceneManager.LoadScene("Game");
    }
}
