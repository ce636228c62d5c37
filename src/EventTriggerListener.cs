/*
 * Forwards the five pointer callbacks from the event system to delegate fields, each passing this
 * component's own GameObject. Get attaches a listener on demand, so callers only assign the
 * delegates they need.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 触摸事件监听：把按下、抬起、进入、离开、点击转给委托
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;
    public VoidDelegate onDown;
    public VoidDelegate onUp;
    public VoidDelegate onEnter;
    public VoidDelegate onExit;

    /// <summary>
    /// 取得物体上的监听，没有时添加
    /// </summary>
    public static EventTriggerListener Get(GameObject go)
    {
        // An existing listener is reused, so repeated calls on one object return the same
        // component, and assigning a delegate with = replaces any handler set earlier.
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // The null check means an unassigned delegate leaves the event ignored instead of
        // throwing.
        if (onClick != null) onClick(gameObject);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onDown != null) onDown(gameObject);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (onUp != null) onUp(gameObject);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (onEnter != null) onEnter(gameObject);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (onExit != null) onExit(gameObject);
    }
}
