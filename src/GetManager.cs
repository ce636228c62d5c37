/*
 * Tracks whether the hero is touching a Get-tagged object that accepts this manager, and turns a
 * CHECK_GET event into a HERO_COLLECT broadcast when such an object is present and the hero can
 * jump. Trigger enter shows the hand bubble and calls Get. Stay keeps HasGetObject current and
 * calls ContinuedGet. Exit hides the bubble and calls NonGet.
 */
using UnityEngine;

public class GetManager : MonoBehaviour
{
    public static string ThingType;//equals GetObjectType.ToString()
    public static int ThingValue;//equals enum type GetObjectName
    public bool CanGet { get; private set;}
    public bool HasGetObject { get; private set; }

    private void Awake()
    {
        EventCenter.AddListener(EventType.CHECK_GET, CheckGet);
    }

    private void OnDestroy()
    {
        EventCenter.RemoveListener(EventType.CHECK_GET, CheckGet);
    }

    void CheckGet()
    {
        // Both flags must hold at the moment the event arrives, so a pickup is refused while the
        // hero cannot jump.
        if(CanGet && HasGetObject)
        {
            EventCenter.Broadcast(EventType.HERO_COLLECT);
        }
    }

    private void Update()
    {
        // CanGet is copied from the hero's CanJump every frame, so CheckGet sees the value from
        // the latest Update.
        CanGet = Hero.Instance.CanJump;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Get")
        {
            IGet taker = collision.GetComponent<IGet>();
            if (taker != null && taker.CanGet(this))
            {
                EventCenter.Broadcast(EventType.BUBBLE_DISPLAY_HAND);
                HasGetObject = true;
                taker.Get(this);
            }

        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "Get")
        {
            IGet taker = collision.GetComponent<IGet>();
            if (taker != null && taker.CanGet(this))
            {
                HasGetObject = true;
                taker.ContinuedGet(this);
            }
            else
            {
                // A Get object that has no IGet, or that stops accepting this manager, clears the
                // flag on its next stay call.
                HasGetObject = false;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Get")
        {
            IGet taker = collision.GetComponent<IGet>();
            if (taker != null && taker.CanGet(this))
            {
                EventCenter.Broadcast(EventType.BUBBLE_HIDE);
                HasGetObject = false;
                taker.NonGet(this);
            }
            //临时做法
            if (collision.GetComponent<Chest>() != null && !GameMainData.isGetNecklace)
            {
                // Leaving a chest while GameMainData.isGetNecklace is false calls the panel's
                // ShowTipFade with an empty message and false, whether or not the chest accepted
                // the take.
                FindObjectOfType<HeroCtrlPanel>().ShowTipFade(string.Empty, false);
            }
        }
    }

}
