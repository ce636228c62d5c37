/*
 * Opens the pause menu and the panels behind it by tapping their scene paths, then checks which
 * panels are active, Time.timeScale, audio volumes and the map's mask offsets. Panels are
 * instantiated under PanelManager with a "(Clone)" suffix, and a closed panel is kept and only
 * made inactive. Press asserts that an object is present before tapping it, and because
 * GameObject.Find skips inactive objects, a hidden button fails there with its path in the
 * message. Tests seed GameMainData statics or ArchiveManager entries directly to reach a state,
 * then read what the panels show.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The pause menu and the panels it leads to, the end notice, the collect notice.</summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// Shown(PauseBtn) is false while the button is hidden.
    /// </summary>
    const string PauseBtn = "Canvas/HeroCtrlPanel/PauseBtn";

    /// <summary>
    /// The ?. gives null for a panel never instantiated; callers that read activeSelf directly
    /// throw in that case.
    /// </summary>
    static GameObject Panel(string name) => PanelManager.Instance.transform.Find(name + "(Clone)")?.gameObject;

    /// <summary>A tap on the object, then a frame (panels opened by it run their Start).</summary>
    static void Press(string path)
    {
        GameObject go = GameObject.Find(path);
        Assert.True(go != null, path + " not shown");
        Host.Tap(go);
        Host.Step();
    }

    /// <summary>
    /// GameObject.Find only returns active objects, so this is false if the object or any of its
    /// parents is inactive.
    /// </summary>
    static bool Shown(string path) => GameObject.Find(path) != null;

    [Fact]
    public void PauseMenuPausesHidesControlsAndLeadsToPanelsAndHome()
    {
        NewGame();
        GameObject left = GameObject.Find("Canvas/HeroCtrlPanel/LeftBtn");
        Press(PauseBtn);
        Assert.True(Panel("OptionPanel").activeSelf);
        // Opening the pause menu stops time and hides the controls.
        Assert.Equal(0, Time.timeScale);
        Assert.False(left.activeSelf || Shown(PauseBtn));

        // Each of the three buttons opens its panel while the OptionPanel stays up, so the next
        // button is still found under the OptionPanel path.
        foreach (string name in new[] { "Map", "Collect", "Settings" })
        {
            Press("OptionPanel(Clone)/" + name + "Btn");
            Assert.True(Panel(name + "Panel").activeSelf, name);
        }
        // Continue closes the menu, restores timeScale to 1 and shows the controls again.
        Press("OptionPanel(Clone)/ContinueBtn");
        Assert.False(Panel("OptionPanel").activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.True(left.activeSelf && Shown(PauseBtn));

        Press(PauseBtn);
        // Going home loads Start and leaves timeScale at 1, although the menu had set it to 0.
        Press("OptionPanel(Clone)/BackToHomepageBtn");
        Assert.Equal("Start", Host.ActiveScene);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void SettingsSlidersSetVolumesKeptAfterARestart()
    {
        NewGame();
        Press(PauseBtn);
        Press("OptionPanel(Clone)/SettingsBtn");
        // Moving a slider changes the music volume at once, but nothing is in PlayerPrefs while
        // the panel is open; the values still survive the restart after CloseBtn.
        Find<Slider>("SettingsPanel(Clone)/MusicVolumeSlider").value = 0.3f;
        Find<Slider>("SettingsPanel(Clone)/EffectVolumeSlider").value = 0.6f;
        Assert.Equal(0.3f, AudioManager.Instance.bgmAS.volume);
        Assert.False(PlayerPrefs.HasKey("musicVolume"));
        Press("SettingsPanel(Clone)/CloseBtn");
        Assert.False(Panel("SettingsPanel").activeSelf);
        // the close button's click plays at the new effect volume (source 0.6 x scale 0.6)
        Assert.Equal(0.36f, Host.Played.Last(p => p.clip.name == "buttonClick").volume, 3);

        Scenes.Setup(); // the program starts again on the same data folder
        Load("Start");
        AudioSource music = AudioManager.Instance.bgmAS;
        Assert.Equal(0.3f, music.volume);
        Assert.Equal(0.6f, AudioManager.Instance.effectVolume);
        Host.Run(1.2f);
        Host.Tap(GameObject.Find("StartGameBtn")); // the music fades out and back in
        Host.Run(1.2f);
        // The limit of 10 covers the scene change and the walk-in before the hero can move.
        RunUntil(() => Hero.Instance.CanMove, 10);
        Assert.Equal("gameBGM", music.clip.name);
        Assert.Equal(0.3f, music.volume, 3); // the setting holds once the music has faded in
    }

    [Fact]
    public void MapShowsTorchCountRevealsLitAreasAndPlacesTheHero()
    {
        Hero hero = NewGame();
        // Seeds two lit torches with indexes 1 and 3, so masks 1 and 3 get offsets and mask 2
        // stays at Vector2.one.
        GameMainData.curLightedTorchCount = 2;
        GameMainData.curLightIndexs = "1|3|";
        Press(PauseBtn);
        Press("OptionPanel(Clone)/MapBtn");
        Assert.Equal("2", Find<Text>("MapPanel(Clone)/ProgressText").text);
        Material mask = Find<Image>("MapPanel(Clone)/BGMask").material;
        // A revealed mask gets a fixed offset for its index, while an unrevealed mask stays at
        // Vector2.one.
        Assert.Equal(new Vector2(0.291f, -0.151f), mask.GetTextureOffset("_Mask1"));
        Assert.Equal(Vector2.one, mask.GetTextureOffset("_Mask2"));
        Assert.Equal(new Vector2(0.16f, -0.082f), mask.GetTextureOffset("_Mask3"));
        // PointCamera at the origin, size 5, 1920x1080: 108 px a unit from the screen centre
        Vector3 marker = GameObject.Find("MapPanel(Clone)/Location").transform.localPosition;
        // 1080 px of height over the camera's 10-unit view (orthographic size 5 each way) gives
        // the 108 px per unit.
        Assert.Equal(hero.transform.position.x * 108, marker.x, 1);
        Assert.Equal(hero.transform.position.y * 108, marker.y, 1);

        // The map is reopened after the statics change and the same material instance is checked
        // again: index 14 brings count 3 and an offset for mask 14, while mask 4 stays hidden.
        Press("MapPanel(Clone)/CloseBtn");
        GameMainData.curLightedTorchCount = 3;
        GameMainData.curLightIndexs += "14|";
        Press("OptionPanel(Clone)/MapBtn");
        Assert.Equal("3", Find<Text>("MapPanel(Clone)/ProgressText").text);
        Assert.Equal(new Vector2(-0.06f, -0.55f), mask.GetTextureOffset("_Mask14"));
        Assert.Equal(Vector2.one, mask.GetTextureOffset("_Mask4"));
    }

    [Fact]
    public void CollectPanelTabsShowCollectedItemsAndQuestionMarks()
    {
        NewGame();
        // Seeds the archive directly instead of taking the items in play.
        ArchiveManager.SetThing(ThingManager.MySaveType.壁画, (int)ThingManager.壁画.壁画2);
        ArchiveManager.SetThing(ThingManager.MySaveType.剧情, (int)ThingManager.剧情.羊皮地图);
        Press(PauseBtn);
        Press("OptionPanel(Clone)/CollectBtn");
        const string P = "CollectPanel(Clone)/PanelGroup/";
        // Picture1 holds 壁画2 and shows its icon, while Picture0, for the missing 壁画1, shows a
        // question mark.
        Assert.True(Shown(P + "PicturePanel/ScrollView/Viewport/Content/Picture1/Icon"));
        Assert.False(Shown(P + "PicturePanel/ScrollView/Viewport/Content/Picture1/Question"));
        Assert.True(Shown(P + "PicturePanel/ScrollView/Viewport/Content/Picture0/Question"));

        Press("CollectPanel(Clone)/ToggleGroup/ThingToggle"); // locked without the necklace
        Assert.False(Shown(P + "ThingPanel"));
        // Switching tabs hides the previous panel; Story0 shows the taken item's title and Story1
        // a question mark.
        Press("CollectPanel(Clone)/ToggleGroup/StoryToggle");
        Assert.Equal("羊皮地图", Find<Text>(P + "StoryPanel/ScrollView/Viewport/Content/Story0/Title").text);
        Assert.False(Shown(P + "PicturePanel"));
        Assert.True(Shown(P + "StoryPanel/ScrollView/Viewport/Content/Story1/Question"));
        Press("CollectPanel(Clone)/CloseBtn");
        Assert.False(Panel("CollectPanel").activeSelf);
        Assert.Equal(0, Time.timeScale); // the pause menu is still open

        // Reopening the collect panel after these changes makes it show the new flag and entries.
        GameMainData.isGetNecklace = true;
        ArchiveManager.SetThing(ThingManager.MySaveType.重要物品, (int)ThingManager.重要物品.项链);
        ArchiveManager.SetThing(ThingManager.MySaveType.重要物品, (int)ThingManager.重要物品.宝石2);
        Press("OptionPanel(Clone)/CollectBtn");
        Press("CollectPanel(Clone)/ToggleGroup/ThingToggle");
        // Only Jewel2 is shown, and CountText reads 1, so the 项链 entry is not counted with the
        // jewels.
        Assert.True(Shown(P + "ThingPanel/Jewels/Jewel2"));
        Assert.False(Shown(P + "ThingPanel/Jewels/Jewel1"));
        Assert.Equal("1", Find<Text>(P + "ThingPanel/CountText").text);
    }

    [Fact]
    public void EndTriggersOpenTheEndNoticeWhoseClickGoesHome()
    {
        Collider2D hero = NewGame().GetComponent<Collider2D>();
        // Builds a bare object with a box collider and the trigger component; its collider is made
        // a trigger before the touch.
        var end = Scenes.Node("SingleTrigger", null, typeof(BoxCollider2D), typeof(SingleTrigger)).GetComponent<Collider2D>();
        end.isTrigger = true;
        // The touch alone, with no frame stepped, opens the end notice and stops time.
        Host.Touch(hero, end);
        Assert.True(Panel("EndNoticePanel").activeSelf);
        Assert.Equal(0, Time.timeScale);
        Host.Step();
        // Tapping the notice itself returns to the Start scene.
        Press("EndNoticePanel(Clone)");
        Assert.Equal("Start", Host.ActiveScene);

        hero = NewGame().GetComponent<Collider2D>();
        end = Scenes.Node("EndTrigger", null, typeof(BoxCollider2D), typeof(EndTrigger)).GetComponent<Collider2D>();
        end.isTrigger = true;
        // For EndTrigger the trigger's collider is passed first and the hero's second; the notice
        // still opens and time stops.
        Host.Touch(end, hero);
        Assert.True(Panel("EndNoticePanel").activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void TestButtonFadesOutTheHurtEffect()
    {
        Hero hero = NewGame();
        // Touching and leaving the thorns hurts the hero; after 0.5 s the HurtEffect image is more
        // than 0.3 opaque.
        Collider2D thorns = Thorns();
        Host.Touch(Body, thorns);
        Host.Untouch(Body, thorns);
        Host.Run(0.5f);
        Image hurt = Find<Image>("Canvas/HeroCtrlPanel/HurtEffect");
        float shown = hurt.color.a;
        Assert.True(shown > 0.3f);

        // A frame runs after the button is added under Canvas, so it has started before it is
        // tapped.
        Scenes.Node("TestBtn", GameObject.Find("Canvas").transform, typeof(Image), typeof(Button), typeof(TestBtn));
        Host.Step();
        Press("Canvas/TestBtn");
        Host.Run(0.2f);
        // Alpha drops within 0.2 s, and the image ends inactive with alpha 0 within the limit of
        // 1.
        Assert.True(hurt.color.a < shown);
        RunUntil(() => !hurt.gameObject.activeSelf, 1);
        Assert.Equal(0, hurt.color.a, 2);
    }

    [Fact]
    public void PanelManagerReusesPanelsRerunsInitForANewParamAndIgnoresUnopenedCloses()
    {
        NewGame();
        PanelManager panels = PanelManager.Instance;
        // Closing a panel that was never opened creates nothing.
        panels.Close(PanelName.EndNoticePanel);
        Assert.Null(Panel("EndNoticePanel"));

        panels.Open(PanelName.MapPanel);
        GameObject map = Panel("MapPanel");
        // Reopening a closed panel reuses the same object, activates it and moves it to the last
        // child, which draws it above OptionPanel.
        panels.Open(PanelName.OptionPanel);
        panels.Close(PanelName.MapPanel);
        panels.Open(PanelName.MapPanel);
        Assert.Same(map, Panel("MapPanel"));
        Assert.True(map.activeSelf);
        Assert.Same(map.transform, panels.transform.GetChild(panels.transform.childCount - 1));

        // Reopening the notice with a different thing reuses the object but updates its title.
        panels.Open(PanelName.CollectNoticePanel, ThingManager.Instance.GetStoryThing(ThingManager.剧情.铃铛));
        GameObject notice = Panel("CollectNoticePanel");
        Assert.Equal("铃铛", Find<Text>("CollectNoticePanel(Clone)/Title").text);
        panels.Close(PanelName.CollectNoticePanel);
        panels.Open(PanelName.CollectNoticePanel, ThingManager.Instance.GetJewelThing(ThingManager.重要物品.宝石4));
        Assert.Same(notice, Panel("CollectNoticePanel"));
        Assert.Equal("绿宝石碎片", Find<Text>("CollectNoticePanel(Clone)/Title").text);
        // Map, Option and CollectNotice make three instantiated panels, so none was created twice;
        // ShowMsgPanel is left out of the count.
        Assert.Equal(3, Enumerable.Range(0, panels.transform.childCount)
            .Count(i => panels.transform.GetChild(i).name.EndsWith("Panel(Clone)") && panels.transform.GetChild(i).name != "ShowMsgPanel(Clone)"));
    }

    /// <summary>Touches the item, presses the hand button, waits for the notice.</summary>
    static void Take(Hero hero, Component item)
    {
        // No frame is stepped after the touch; the frame inside Press follows the tap on X.
        Host.Touch(hero.GetComponent<Collider2D>(), item.GetComponent<Collider2D>());
        Press("Canvas/HeroCtrlPanel/XBtn");
        RunUntil(() => Panel("CollectNoticePanel")?.activeSelf == true, 3);
        // Time still runs when the notice first appears.
        Assert.Equal(1, Time.timeScale);
        RunUntil(() => Time.timeScale == 0, 2); // paused once the open clip has played
        // A further second with time stopped leaves the notice up; only the tap closes it.
        Host.Run(1);
        Assert.True(Panel("CollectNoticePanel").activeSelf);
        Press("CollectNoticePanel(Clone)");
    }

    [Fact]
    public void CollectNoticePausesUntilClickedAndAJewelLeadsToTheThingTab()
    {
        Hero hero = NewGame();
        BaseRoom room = Room("room3");
        Take(hero, room.GetComponentInChildren<Story>());
        Assert.Equal("羊皮地图", Find<Text>("CollectNoticePanel(Clone)/Title").text);
        // For a story item, closing the notice restores timeScale 1 and opens no collect panel.
        RunUntil(() => !Panel("CollectNoticePanel").activeSelf, 2);
        Host.Run(0.5f);
        Assert.Null(Panel("CollectPanel"));
        Assert.Equal(1, Time.timeScale);

        // For room3's chest, closing the notice opens the collect panel on the thing tab instead
        // of the picture tab.
        Take(hero, room.GetComponentInChildren<Chest>());
        Assert.Equal("形制复杂的吊坠", Find<Text>("CollectNoticePanel(Clone)/Title").text);
        RunUntil(() => Panel("CollectPanel")?.activeSelf == true, 2);
        Host.Step();
        Assert.False(Panel("CollectNoticePanel").activeSelf);
        Assert.True(Shown("CollectPanel(Clone)/PanelGroup/ThingPanel"));
        Assert.False(Shown("CollectPanel(Clone)/PanelGroup/PicturePanel"));

        NewGame();                      // a new game has no necklace
        Press(PauseBtn);
        Press("OptionPanel(Clone)/CollectBtn");
        Press("CollectPanel(Clone)/ToggleGroup/ThingToggle");
        Assert.False(Shown("CollectPanel(Clone)/PanelGroup/ThingPanel"));
    }
}
