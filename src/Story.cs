/*
 * Collectible story star implementing IGet. Get subscribes GetStory to the GET_THINGS event while
 * the item is unopened, and NonGet unsubscribes. A broadcast while subscribed marks it opened and
 * swaps the star for the opened look. It then records the story type through ArchiveManager and
 * opens the collect notice panel. Setting isOpen in advance, or calling Open, shows the opened
 * look without recording anything.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 剧情星星物品
/// </summary>
public class Story : MonoBehaviour, IGet
{
    #region 类型
    public ThingManager.剧情 storyType; 
    #endregion

    #region 是否打开过
    public bool isOpen;
    #endregion

    #region 事件
    public UnityAction onGetStoryThing; // 获得物品事件 
    #endregion

    private SpriteRenderer sRenderer;
    private Transform closeTF;
    private Transform star;

    private void Awake()
    {
        sRenderer = GetComponent<SpriteRenderer>();
        // Child order matters: child 0 is the opened look and child 1 is the star.
        closeTF = transform.GetChild(0);
        star = transform.GetChild(1);
    }

    private void Start()
    {
        if (isOpen)
        {
            sRenderer.enabled = false;
            closeTF.gameObject.SetActive(true);
            star.gameObject.SetActive(false);
        }
        else
        {
            closeTF.gameObject.SetActive(false);
        }
    }

    public void Open()
    {
        isOpen = true;
        sRenderer.enabled = false;
        closeTF.gameObject.SetActive(true);
        star.gameObject.SetActive(false);
        closeTF.gameObject.SetActive(true);
    }

    public bool CanGet(GetManager manager)
    {
        return !isOpen;
    }

    public void Get(GetManager manager)
    {
        // Opened items never subscribe, matching CanGet returning false for them.
        if (!isOpen)
        {
            EventCenter.AddListener(EventType.GET_THINGS, GetStory);
        }
    }

    public void ContinuedGet(GetManager manager)
    {

    }

    public void NonGet(GetManager manager)
    {
        if (!isOpen)
        {
            EventCenter.RemoveListener(EventType.GET_THINGS, GetStory);
        }
    }

    private void GetStory()
    {
        onGetStoryThing?.Invoke();
        // Unsubscribes itself so later GET_THINGS broadcasts don't record it again. NonGet then
        // skips removal, because isOpen is now true.
        EventCenter.RemoveListener(EventType.GET_THINGS, GetStory);
        isOpen = true;
        sRenderer.enabled = false;
        closeTF.gameObject.SetActive(true);
        star.gameObject.SetActive(false);
        ArchiveManager.SetThing(ThingManager.MySaveType.剧情, (int)storyType);
        // The panel is given the ThingManager entry for this storyType.
        PanelManager.Instance.Open(PanelName.CollectNoticePanel, ThingManager.Instance.GetStoryThing(storyType));
        EventCenter.Broadcast(EventType.BUBBLE_HIDE);
    }
}
