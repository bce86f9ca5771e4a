/*
 * Each pointer callback the EventSystem delivers to this object (down, up, enter, exit, drag) goes
 * on unchanged, with its PointerEventData, to the matching event; with no subscriber it is
 * dropped. The EventSystem calls these only when the scene has one and a raycaster can hit the
 * object.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Relays the pointer callbacks of its object as events (pedals, gear lever, steering wheel, touch
/// and slide areas).
/// </summary>
public class PointerHandleEvent : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, IDragHandler
{
    public event Action<PointerEventData> OnDown;
    public event Action<PointerEventData> OnUp;
    public event Action<PointerEventData> OnEnter;
    public event Action<PointerEventData> OnExit;
    /// <summary>
    /// Named OnDragEvent because OnDrag is already the IDragHandler method below.
    /// </summary>
    public event Action<PointerEventData> OnDragEvent;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (OnDown != null)
        {
            OnDown(eventData);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (OnUp != null)
        {
            OnUp(eventData);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (OnEnter != null)
        {
            OnEnter(eventData);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (OnExit != null)
        {
            OnExit(eventData);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (OnDragEvent != null)
        {
            OnDragEvent(eventData);
        }
    }
}
