/*
 * Shows a pop-up for a newly collected item: Init fills the title, icon and description from the
 * BaseThing passed as the panel parameter and plays the open clip, after which Update sets game
 * time to 0. A click sets startPlay, and Update then restores time and plays the close clip. When
 * that clip has finished, the panel closes itself and, for jewel items, opens CollectPanel with
 * the "Thing" parameter.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 收集通知面板
/// </summary>
public class CollectNoticePanel : PanelBase
{
    /// <summary>
    /// 标题
    /// </summary>
    Text Title;
    /// <summary>
    /// 图标
    /// </summary>
    Image Icon;
    /// <summary>
    /// 描述
    /// </summary>
    Text Description;

    bool isOpenThingPanel;

    Animator animator;

    private void Awake()
    {
        Title = transform.Find("Title").GetComponent<Text>();
        Icon = transform.Find("Icon").GetComponent<Image>();
        Description = transform.Find("Description").GetComponent<Text>();
        animator = GetComponent<Animator>();
        // The Animator stays off until Init, so the open clip starts only once the panel has been
        // given an item.
        animator.enabled = false;
    }

    protected override void Init()
    {
        EventCenter.Broadcast(EventType.AUDIO_GET_ITEM);
        animator.enabled = true;
        animator.Play("collectNoticeOPen");
        BaseThing info = param as BaseThing;
        Title.text = info.Title;
        Icon.sprite = info.Icon;
        // Every icon except the sprite with this exact name is resized to its native pixel size;
        // that one keeps the Image's layout size.
        if (Icon.sprite.name != "吊坠")
        {
            Icon.SetNativeSize();
        }
        Description.text = info.Description;

        if (info.Type == BaseThing.ThingType.Jewel)
        {
            isOpenThingPanel = true;
        }
        else
        {
            isOpenThingPanel = false;
        }
    }

    private void Start()
    {
        EventTriggerListener.Get(gameObject).onClick += OnClickAction;
    }

    void OnClickAction(GameObject go)
    {
        Time.timeScale = 1;
        startPlay = true;
    }

    bool startPlay;
    private void Update()
    {
        if (startPlay)
        {
            Time.timeScale = 1;
            animator.Play("collectNoticeClose");
        }
        AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
        // A normalizedTime above 1 means the current clip has played through once. After the open
        // clip this sets timeScale to 0, and after the close clip it closes the panel.
        if (info.normalizedTime > 1f)
        {
            if (info.IsName("collectNoticeClose"))
            {
                startPlay = false;
                Time.timeScale = 1;
                BaseManager<PanelManager>.Instance.Close(PanelName.CollectNoticePanel);
                if (isOpenThingPanel)
                {
                    BaseManager<PanelManager>.Instance.Open(PanelName.CollectPanel, "Thing");
                }
            }
            else if (info.IsName("collectNoticeOPen"))
            {
                Time.timeScale = 0;
            }
        }
    }
}
