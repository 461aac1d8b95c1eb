/*
 * Polls input every frame while m_CanTouch is set and fires the static callbacks, checking touch 0
 * first and then the left mouse button. m_IsTouching links the start and end halves, so a press
 * that began off the UI still ends over it. A GUI hit is found by raycasting through the current
 * EventSystem into a reused result list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Turns the first touch and the left mouse button into the static start and end events. Presses
/// over a UI element on any layer except layer 2 are ignored; a started press ends wherever it is
/// released.
/// </summary>
public class GameTouchEventControl : MonoBehaviour
{
    public static Action OnTouchStart;
    public static Action OnTouchEnd;
    /// <summary>
    /// Set only when a start callback actually fired; with no OnTouchStart subscriber it stays
    /// unchanged.
    /// </summary>
    public static bool m_IsTouching = false;
    public static bool m_CanTouch = false;
    /// <summary>
    /// Reused buffer returned by RaycastGui; its contents change on the next call, so callers must
    /// read it before raycasting again.
    /// </summary>
    private List<RaycastResult> tempRaycastResults = new List<RaycastResult>(10);
    private EventSystem tempEventSystem;
    private PointerEventData tempPointerEventData;


    void Update()
    {
        if (!m_CanTouch)
            return;
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                if (PointOverGui(Input.touches[0].position))
                {
                    // Returning here also skips the mouse checks for this frame.
                    return;
                }
                if (OnTouchStart != null)
                {
                    OnTouchStart();
                    m_IsTouching = true;
                }
            }
            if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
            {
                // If no press is recorded but the point is off the UI, the end still fires.
                if (!m_IsTouching && PointOverGui(Input.touches[0].position))
                {
                    return;
                }
                if (OnTouchEnd != null)
                {
                    OnTouchEnd();
                    m_IsTouching = false;
                }
            }
        }
        if (Input.GetMouseButtonDown(0))
        {
            if (PointOverGui(Input.mousePosition))
            {
                return;
            }
            if (OnTouchStart != null)
            {
                OnTouchStart();
                m_IsTouching = true;
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (!m_IsTouching && PointOverGui(Input.mousePosition))
            {
                return;
            }
            if (OnTouchEnd != null)
            {
                OnTouchEnd();
                m_IsTouching = false;
            }
        }
    }

    public bool PointOverGui(Vector2 screenPosition)
    {
        // The mask ~(1 << 2) keeps every layer but 2, Unity's Ignore Raycast layer.
        return RaycastGui(screenPosition, ~(1 << 2)).Count > 0;
    }

    public List<RaycastResult> RaycastGui(Vector2 screenPosition, LayerMask layerMask)
    {
        tempRaycastResults.Clear();
        var eventSystem = EventSystem.current;
        if (eventSystem != null)
        {
            // The pointer data is built once and reset only when EventSystem.current changes,
            // which avoids a new allocation on each call.
            if (eventSystem != tempEventSystem)
            {
                tempEventSystem = eventSystem;
                if (tempPointerEventData == null)
                {
                    tempPointerEventData = new PointerEventData(tempEventSystem);
                }
                else
                {
                    tempPointerEventData.Reset();
                }
            }
            tempPointerEventData.position = screenPosition;
            eventSystem.RaycastAll(tempPointerEventData, tempRaycastResults);
            if (tempRaycastResults.Count > 0)
            {
                // Iterates backwards so RemoveAt does not shift items that have not been visited
                // yet.
                for (int i = tempRaycastResults.Count - 1; i >= 0; i--)
                {
                    var raycastResult = tempRaycastResults[i];
                    // Layer 5 gives 1 << 5 = 32, and 32 & ~4 is nonzero, so it is kept; layer 2
                    // gives 4 & ~4 = 0, so it is removed.
                    if ((1 << raycastResult.gameObject.layer & (int)layerMask) == 0)
                    {
                        tempRaycastResults.RemoveAt(i);
                    }
                }
            }
        }
        else
        {
            Debug.LogError("Failed to RaycastGui because your scene doesn't have an event system! To add one, go to: GameObject/UI/EventSystem");
        }
        return tempRaycastResults;
    }
}
