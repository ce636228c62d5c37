/*
 * Chest that hands over the jewel named by jewelType. While the hero is in range and the chest is
 * shut, Get subscribes GetJewel to GET_THINGS and NonGet unsubscribes it. GetJewel plays the open
 * animation, and its completion shows the jewel panel and records the jewel in the archive. CanGet
 * refuses non-项链 chests until GameMainData.isGetNecklace is set, which opening the 项链 chest does.
 */
using UnityEngine;
using DragonBones;
using UnityEngine.Events;

public class Chest : MonoBehaviour, IGet
{
    public ThingManager.重要物品 jewelType;
    public bool isOpen;
    private UnityArmatureComponent dbAnimCom;
    public UnityAction onChestOpen;

    void Awake()
    {
        dbAnimCom = GetComponent<UnityArmatureComponent>();
    }

    private void Start()
    {
        if (!isOpen)
        {
            dbAnimCom.animation.Play("idle_close");
        }
        else
        {
            dbAnimCom.animation.Play("idle_open");
        }
    }

    private void OnOpenAnimComplete(string type, EventObject eventObject)
    {
        // Unsubscribes first so this handler runs once per opening.
        dbAnimCom.RemoveDBEventListener(DragonBones.EventObject.COMPLETE, OnOpenAnimComplete);
        dbAnimCom.animation.FadeIn("idle_open", .2f);
        //get jewel
        if (GameMainData.isGetNecklace)
        {
            // Once the 项链 is held, every chest shows its jewel; before that, the else branch lets
            // only the 项链 chest do so, and that chest sets the flag.
            GameMainData.needShowThing = false;
            BaseManager<PanelManager>.Instance.Open(PanelName.CollectNoticePanel, ThingManager.Instance.GetJewelThing(jewelType));
        }
        else
        {
            if (jewelType == ThingManager.重要物品.项链)
            {
                GameMainData.isGetNecklace = true;
                GameMainData.needShowThing = false;
                BaseManager<PanelManager>.Instance.Open(PanelName.CollectNoticePanel, ThingManager.Instance.GetJewelThing(jewelType));
            }
        }
        // The jewel is recorded whether or not a panel was shown.
        ArchiveManager.SetThing(ThingManager.MySaveType.重要物品, (int)jewelType);

    }

    public void Open()
    {
        // Marks the chest open and shows it open with no animation, event, panel or save, unlike
        // GetJewel.
        isOpen = true;
        dbAnimCom.animation.Play("idle_open");
    }

    public bool CanGet(GetManager manager)
    {
        bool isCan = false;
        if (jewelType == ThingManager.重要物品.项链)
        {
            isCan = !isOpen;
        }
        else
        {
            isCan = !isOpen && GameMainData.isGetNecklace;
            if (!GameMainData.isGetNecklace)
            {
                // Each call to CanGet also updates this tip, showing it whenever the 项链 is not yet
                // held.
                FindObjectOfType<HeroCtrlPanel>().ShowTipFade("还有宝箱未打开！", true);
            }
            else
            {
                FindObjectOfType<HeroCtrlPanel>().ShowTipFade(string.Empty, false);
            }
        }
        return isCan;
    }

    public void Get(GetManager manager)
    {

        if (!isOpen)
        {
            EventCenter.AddListener(EventType.GET_THINGS, GetJewel);
        }
    }

    public void ContinuedGet(GetManager manager) { }

    public void NonGet(GetManager manager)
    {
        // Skipped once the chest is open, because GetJewel has already removed the listener.
        if (!isOpen)
        {
            EventCenter.RemoveListener(EventType.GET_THINGS, GetJewel);
        }
        FindObjectOfType<HeroCtrlPanel>().ShowTipFade(string.Empty, false);
    }

    void GetJewel()
    {
        // Guards against a second broadcast; setting isOpen also keeps NonGet from removing the
        // listener twice.
        if (!isOpen)
        {
            onChestOpen?.Invoke();
            EventCenter.RemoveListener(EventType.GET_THINGS, GetJewel);
            isOpen = true;
            dbAnimCom.animation.FadeIn("open", .2f, 1);
            dbAnimCom.AddDBEventListener(DragonBones.EventObject.COMPLETE, OnOpenAnimComplete);
            EventCenter.Broadcast(EventType.BUBBLE_HIDE);
        }
    }
}
