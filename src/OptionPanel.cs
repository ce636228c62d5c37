/*
 * Pause menu: while it is enabled, the hero control buttons are hidden. Its buttons resume the
 * game, open the map, collection or settings panels, or return to the start scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionPanel : PanelBase
{
    Button ContinueBtn;
    Button MapBtn;
    Button CollectBtn;
    Button SettingsBtn;
    Button BackToHomepageBtn;

    void Awake()
    {
        ContinueBtn = transform.Find("ContinueBtn").GetComponent<Button>();
        MapBtn = transform.Find("MapBtn").GetComponent<Button>();
        CollectBtn = transform.Find("CollectBtn").GetComponent<Button>();
        SettingsBtn = transform.Find("SettingsBtn").GetComponent<Button>();
        BackToHomepageBtn = transform.Find("BackToHomepageBtn").GetComponent<Button>();
    }

    protected override void OnEnable() {
        base.OnEnable();

        // FindObjectOfType returns null when no control panel exists, and the call is then
        // skipped.
        HeroCtrlPanel myCtrlPanel = GameObject.FindObjectOfType<HeroCtrlPanel>();
        if (myCtrlPanel != null) {
            myCtrlPanel.VisibleControlBtns(false);
        }
    }

    void OnDisable() {
        // Disabling this panel, including through Continue, turns the control buttons back on,
        // which also sets their canShow to true.
        HeroCtrlPanel myCtrlPanel = GameObject.FindObjectOfType<HeroCtrlPanel>();
        if (myCtrlPanel != null) {
            myCtrlPanel.VisibleControlBtns(true);
        }
    }

    void Start()
    {
        Util.AddScaleEffect(ContinueBtn);
        Util.AddScaleEffect(MapBtn);
        Util.AddScaleEffect(CollectBtn);
        Util.AddScaleEffect(SettingsBtn);
        Util.AddScaleEffect(BackToHomepageBtn);

        ContinueBtn.onClick.AddListener(() =>
        {
            //关闭选项面板
            BaseManager<PanelManager>.Instance.Close(PanelName.OptionPanel);
            // Restores the time scale that the control panel's pause button set to 0.
            Time.timeScale = 1;
        });

        // Map, collection and settings open over this panel through PanelManager, which moves each
        // to the last sibling so it draws on top.
        MapBtn.onClick.AddListener(() =>
        {
            //打开地图面板
            BaseManager<PanelManager>.Instance.Open(PanelName.MapPanel);
        });

        CollectBtn.onClick.AddListener(() =>
        {
            //打开收集面板
            BaseManager<PanelManager>.Instance.Open(PanelName.CollectPanel);
        });

        SettingsBtn.onClick.AddListener(() =>
        {
            //打开设置面板
            BaseManager<PanelManager>.Instance.Open(PanelName.SettingsPanel);

        });

        BackToHomepageBtn.onClick.AddListener(()=> {
            BaseManager<PanelManager>.Instance.ChangeToStartScene();
        });

    }
}
