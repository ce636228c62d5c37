/*
 * Collection screen with three tabs, Picture, Story and Thing, each a Toggle whose label grows and
 * turns white when on, and whose matching sub-panel is shown only while it is on. Awake caches the
 * parts, Start wires the listeners and picks the first tab, OnEnable picks a tab again on later
 * activations, and OnDisable clears the parameter and turns every tab off. The Thing tab is
 * clickable only while the necklace flag in GameMainData is set, and the parameter string "Thing"
 * can jump straight to it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 收集面板
/// </summary>
public class CollectPanel : PanelBase
{
    Button CloseBtn;
    Toggle PictureToggle;
    Text PictureText;
    Toggle StoryToggle;
    Text StoryText;
    Toggle ThingToggle;
    Text ThingText;

    Vector3 defaultScale;
    Color defaultColor;
    float defaultAlpha;

    #region 不可点击时的透明度
    /// <summary>
    /// 不可点击时的透明度
    /// </summary>
    [Header("不可点击时的透明度")]
    [Range(0f, 1f)]
    public float unClickAlpha = .3f;
    #endregion

    public const string Thing = "Thing";
    public const string Picture = "Picture";
    public const string Story = "Story";

    GameObject PicturePanel;
    GameObject StoryPanel;
    GameObject ThingPanel;

    private void Awake()
    {
        CloseBtn = transform.Find("CloseBtn").GetComponent<Button>();
        PictureToggle = transform.Find("ToggleGroup/PictureToggle").GetComponent<Toggle>();
        PictureText = PictureToggle.GetComponent<Text>();
        StoryToggle = transform.Find("ToggleGroup/StoryToggle").GetComponent<Toggle>();
        StoryText = StoryToggle.GetComponent<Text>();
        ThingToggle = transform.Find("ToggleGroup/ThingToggle").GetComponent<Toggle>();
        ThingText = ThingToggle.GetComponent<Text>();

        // The Thing label's scale and color serve as the resting look for all three labels.
        defaultScale = ThingText.transform.localScale;
        defaultColor = ThingText.color;

        PicturePanel = transform.Find("PanelGroup/PicturePanel").gameObject;
        StoryPanel = transform.Find("PanelGroup/StoryPanel").gameObject;
        ThingPanel = transform.Find("PanelGroup/ThingPanel").gameObject;
    }

    private void Start()
    {
        Util.AddScaleEffect(CloseBtn);
        // Closing resumes game time only when no OptionPanel is found or the one found is not
        // active in the hierarchy, so an open options screen keeps time as it is.
        CloseBtn.onClick.AddListener(() =>
        {
            BaseManager<PanelManager>.Instance.Close(PanelName.CollectPanel);
            if (FindObjectOfType<OptionPanel>() != null)
            {
                if (!FindObjectOfType<OptionPanel>().gameObject.activeInHierarchy)
                {
                    Time.timeScale = 1f;
                }
            }
            else
            {
                Time.timeScale = 1f;
            }
        });

        PictureToggle.onValueChanged.AddListener((bool value) =>
        {
            if (value)
            {
                // SetUpdate(true) runs these DOTween tweens on unscaled time, so the 0.1 s
                // highlight still plays while timeScale is 0; with a resting scale of 1, the label
                // grows to 1.15.
                PictureText.transform.DOScale(defaultScale * 1.15f, .1f).SetUpdate(true);
                PictureText.DOColor(Color.white, .1f).SetUpdate(true);
            }
            else
            {
                PictureText.transform.DOScale(defaultScale, .1f).SetUpdate(true);
                PictureText.DOColor(defaultColor, .1f).SetUpdate(true);
            }
            PicturePanel.SetActive(value);
        });

        StoryToggle.onValueChanged.AddListener((bool value) =>
        {
            if (value)
            {
                StoryText.transform.DOScale(defaultScale * 1.15f, .1f).SetUpdate(true);
                StoryText.DOColor(Color.white, .1f).SetUpdate(true);
            }
            else
            {
                StoryText.transform.DOScale(defaultScale, .1f).SetUpdate(true);
                StoryText.DOColor(defaultColor, .1f).SetUpdate(true);
            }
            StoryPanel.SetActive(value);
        });

        ThingToggle.onValueChanged.AddListener((bool value) =>
        {
            if (value)
            {
                ThingText.transform.DOScale(defaultScale * 1.15f, .1f).SetUpdate(true);
                ThingText.DOColor(Color.white, .1f).SetUpdate(true);
            }
            else
            {
                ThingText.transform.DOScale(defaultScale, .1f).SetUpdate(true);
                ThingText.DOColor(defaultColor, .1f).SetUpdate(true);
            }
            ThingPanel.SetActive(value);
        });

        // hasAdd tells OnEnable that the listeners now exist; on the first activation OnEnable
        // runs before Start, so the first tab choice is made here instead.
        hasAdd = true;
        if (!isInit)
        {
            // If Init has not run, a "Thing" parameter selects the Thing tab only while
            // needShowThing is false and then sets that flag, so later such openings fall back to
            // the Picture tab.
            if (!GameMainData.needShowThing && param != null)
            {
                if (param.ToString() == Thing)
                {
                    ThingToggle.isOn = true;
                    GameMainData.needShowThing = true;
                }
                else
                {
                    PictureToggle.isOn = true;
                }
            }
            else
            {
                PictureToggle.isOn = true;
            }
        }
        else
        {
            // After Init, the parameter picks the tab directly; a string matching none of the
            // three constants leaves every tab off.
            switch (param.ToString())
            {
                case Thing:
                    ThingToggle.isOn = true;
                    break;
                case Story:
                    StoryToggle.isOn = true;
                    break;
                case Picture:
                    PictureToggle.isOn = true;
                    break;
            }
        }
    }

    /// <summary>
    /// 重新面板之前，重新判断项链是否获取
    /// </summary>
    protected override void OnEnable()
    {
        // Runs on every activation, so the Thing tab's clickability follows the necklace flag each
        // time the panel opens.
        UnClickToggle(GameMainData.isGetNecklace);

        if (hasAdd)
        {
            if (!GameMainData.needShowThing && param != null)
            {
                if (param.ToString() == Thing)
                {
                    // The other two toggles are turned off explicitly so that only one sub-panel
                    // stays visible.
                    ThingToggle.isOn = true;
                    PictureToggle.isOn = false;
                    StoryToggle.isOn = false;
                    GameMainData.needShowThing = true;
                }
                else
                {
                    PictureToggle.isOn = true;
                    ThingToggle.isOn = false;
                    StoryToggle.isOn = false;
                }
            }
            else
            {
                PictureToggle.isOn = true;
                ThingToggle.isOn = false;
                StoryToggle.isOn = false;
            }
        }
    }

    /// <summary>
    /// 根据是否获取项链让项链toggle可点击
    /// </summary>
    /// <param name="canClick"></param>
    void UnClickToggle(bool canClick)
    {
        ThingToggle.interactable = canClick;
        // When locked, the label keeps its RGB but takes unClickAlpha as its alpha, for example
        // 0.3 by default.
        ThingText.color = canClick? defaultColor : new Color(defaultColor.r, defaultColor.g, defaultColor.b, unClickAlpha);
    }

    protected override void Init()
    {
        base.Init();
        isInit = true;
    }

    bool isInit;
    bool hasAdd;
    private void OnDisable()
    {
        // Turning every toggle off fires the listeners, which hide all sub-panels and reset the
        // labels, so the next opening starts from a blank state.
        param = null;
        isInit = false;
        PictureToggle.isOn = false;
        ThingToggle.isOn = false;
        StoryToggle.isOn = false;
    }
}
