/*
 * Decides whether an interaction press lights something. Trigger callbacks track whether an
 * accepting IInteractive is in range and show or hide the fire bubble. The CHECK_INTERACTION
 * event, broadcast from Hero's Update, leads to HERO_LIGHT only when such an object is present and
 * the hero is not frozen. The listener added in Awake is removed in OnDestroy.
 */
using UnityEngine;

/// <summary>
/// 交互管理器（挂在主角上）：进入、停留、离开可交互物体（火炬），按交互键时点火；
/// 第一处藤蔓烧掉之前，靠近可烧的藤蔓时显示火苗气泡
/// </summary>
public class InteractionManager : MonoBehaviour
{
    public bool CanInteract { get; private set; }
    public bool HasInteractObject { get; private set; }

    private void Awake()
    {
        EventCenter.AddListener(EventType.CHECK_INTERACTION, CheckInteraction);
    }

    private void OnDestroy()
    {
        EventCenter.RemoveListener(EventType.CHECK_INTERACTION, CheckInteraction);
    }

    void CheckInteraction()
    {
        if (CanInteract && HasInteractObject)
        {
            EventCenter.Broadcast(EventType.HERO_LIGHT);
        }
    }

    private void Update()
    {
        // Copies Hero.CanJump every frame, so FreezeAct also blocks interaction.
        CanInteract = Hero.Instance.CanJump;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        IInteractive interactive = collision.GetComponent<IInteractive>();
        // Only an object that accepts this manager shows the bubble, sets the flag and starts
        // Interact.
        if (interactive != null && interactive.CanInteract(this))
        {
            EventCenter.Broadcast(EventType.BUBBLE_DISPLAY_FIRE);
            HasInteractObject = true;
            interactive.Interact(this);
        }
        BaseVines vines = collision.GetComponent<BaseVines>();
        // The vine bubble works apart from the interactive check and stops once
        // GameMainData.areadyShowedFirstBubble is set.
        if (vines != null && !vines.IsBurning && !GameMainData.areadyShowedFirstBubble)
        {
            EventCenter.Broadcast(EventType.BUBBLE_DISPLAY_FIRE);
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        IInteractive interactive = collision.GetComponent<IInteractive>();
        if (interactive != null)
        {
            // 停留在不再接受交互的物体（已点燃的火炬）里时清除
            HasInteractObject = interactive.CanInteract(this);
            if (HasInteractObject)
            {
                interactive.ContinuedInteract(this);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        IInteractive interactive = collision.GetComponent<IInteractive>();
        if (interactive != null && interactive.CanInteract(this))
        {
            EventCenter.Broadcast(EventType.BUBBLE_HIDE);
            HasInteractObject = false;
            interactive.NonInteract(this);
        }
        BaseVines vines = collision.GetComponent<BaseVines>();
        if (vines != null && !vines.IsBurning && !GameMainData.areadyShowedFirstBubble)
        {
            EventCenter.Broadcast(EventType.BUBBLE_HIDE);
        }
    }
}
