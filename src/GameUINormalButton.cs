/*
 * Gives a UI element press feedback by tweening its scale up on pointer down and back on pointer
 * up; on click it plays the button sound and then invokes OnUINormalBtnClick. Subclasses can
 * override Init, OnPress and OnClick.
 */
using Zalvivia;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GameUINormalButton : MonoBehaviour, IPointerDownHandler, IPointerClickHandler, IPointerUpHandler
{
    /// <summary>
    /// Rest scale, captured on each enable and again in Start through Init.
    /// </summary>
    Vector3 m_NormalScale;
    public Action OnUINormalBtnClick;

    protected virtual void Start()
    {
        Init();
    }

    void OnEnable()
    {
        m_NormalScale = transform.localScale;
    }

    protected virtual void Init()
    {
        m_NormalScale = transform.localScale;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        OnPress(true);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        OnPress(false);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        GameAudioManager.Instantiate.PlaySfx(GameSoundData.Instantiate.Button_Click, false, true);
        OnClick();
    }

    protected virtual void OnPress(bool down)
    {
        if (down)
        {
            // Cancelling first stops a running grow or shrink tween from fighting the new one; a
            // scale of 1 grows to 1.1 over 0.1 seconds.
            LeanTween.cancel(gameObject);
            LeanTween.scale(gameObject, m_NormalScale * 1.1f, 0.1f);
        }
        else
        {
            LeanTween.cancel(gameObject);
            LeanTween.scale(gameObject, m_NormalScale, 0.1f);
        }
    }

    protected virtual void OnClick()
    {
        if (OnUINormalBtnClick != null)
        {
            OnUINormalBtnClick();
        }
    }
}
