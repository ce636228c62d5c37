/*
 * Shows a DragonBones-animated bubble in response to global events. The fire and hand events
 * activate the object, play a one-shot animation and hide it again when that animation completes.
 * The hide event deactivates it at once. Listeners are registered in Awake before the object
 * deactivates itself, so they keep working while it is hidden.
 */
using DragonBones;
using UnityEngine;

public class Bubble : MonoBehaviour
{
    UnityArmatureComponent DBAnimComponent;

    void Awake()
    {
        DBAnimComponent = GetComponent<UnityArmatureComponent>();
        EventCenter.AddListener(EventType.BUBBLE_DISPLAY_FIRE, DisplayFire);
        EventCenter.AddListener(EventType.BUBBLE_DISPLAY_HAND, DisplayHand);
        EventCenter.AddListener(EventType.BUBBLE_HIDE, Hide);
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        EventCenter.RemoveListener(EventType.BUBBLE_DISPLAY_FIRE, DisplayFire);
        EventCenter.RemoveListener(EventType.BUBBLE_DISPLAY_HAND, DisplayHand);
        EventCenter.RemoveListener(EventType.BUBBLE_HIDE, Hide);
    }

    void DisplayHand()
    {
        gameObject.SetActive(true);
        // A play count of 1 runs the animation once, so its COMPLETE event fires and ActiveFalse
        // hides the bubble.
        DBAnimComponent.animation.Play("get",1);
        DBAnimComponent.AddDBEventListener(EventObject.COMPLETE, ActiveFalse);
    }

    void ActiveFalse(string type, EventObject eventObject)
    {
        // The handler detaches itself so the next display call adds a fresh one.
        DBAnimComponent.RemoveDBEventListener(EventObject.COMPLETE, ActiveFalse);
        gameObject.SetActive(false);
    }

    void DisplayFire()
    {
        gameObject.SetActive(true);
        DBAnimComponent.animation.Play("fire",1);
        DBAnimComponent.AddDBEventListener(EventObject.COMPLETE, ActiveFalse);
    }

    void Hide()
    {
        gameObject.SetActive(false);
    }
}
