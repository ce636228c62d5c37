/*
 * Drives items the way a player meets them: a touch between the hero's Body collider and an item,
 * a frame, a button tap, then frames until the hero's state settles. It then checks game statics,
 * the dark-effect material, RoomConfig and the save file read back from disk. The small helpers
 * build on each other. Near first moves a room's item next to the hero, Press always adds a frame
 * after a tap, and LightTorch and Take chain touch, frame and press. The later tests reuse them
 * for repeat visits, reloaded rooms and the order in which chests open.
 */
using System.IO;
using DragonBones;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Torches, frescoes, chests, story items and energy stones, met the way the player meets them.</summary>
public class ItemTests : GameTest
{
    /// <summary>
    /// Looked up again on each access, so each assertion reads the material of whatever DarkEffect
    /// object exists at that moment, including after a room reload.
    /// </summary>
    static Material Dark => Find<SpriteRenderer>("DarkEffect").material;
    /// <summary>
    /// Parses the file on disk on every access rather than reading the in-memory GameData, so
    /// assertions show the data was actually written; a missing file makes ReadAllText throw.
    /// </summary>
    GameData Saved => JsonUtility.FromJson<GameData>(File.ReadAllText(Path.Combine(dataDir, "Save", "shaodata.json")));

    /// <summary>A new game past room1's vine (the fire hint is on the F button from then on).</summary>
    static Hero Play()
    {
        Hero hero = NewGame();
        // Setting the static directly skips walking through room1; it must happen before the first
        // item is touched.
        GameMainData.areadyShowedFirstBubble = true;
        return hero;
    }

    /// <summary>The item of the room set down one step ahead of the hero.</summary>
    static T Near<T>(BaseRoom room, string child) where T : Component
    {
        // Transform.Find takes a child name or path under the room root; an unknown name returns
        // null and the next line throws.
        Transform item = room.transform.Find(child);
        // One unit to the right puts the item beside the hero wherever the room placed it, which
        // matters for assertions that compare positions, such as the saved PosX.
        item.position = Hero.Instance.transform.position + Vector3.right;
        return item.GetComponent<T>();
    }

    static void Press(Button button)
    {
        // The frame after the tap lets the click's effects, such as a new hero state or a shown
        // panel, appear before the caller asserts.
        Host.Tap(button.gameObject);
        Host.Step();
    }

    static void LightTorch(Torch torch)
    {
        // Touch, then a frame so the F button shows, then the press; the RunUntil limit of 2 ends
        // the wait if the torch never starts burning.
        Host.Touch(Body, torch.GetComponent<Collider2D>());
        Host.Step();
        Press(Ctrl.fBtn);
        RunUntil(() => torch.IsBurining, 2);
    }

    [Fact]
    public void LightingATorchCountsItOnceSavesTheRoomAndSavesThePositionNearIt()
    {
        Play();
        Torch torch = Near<Torch>(Room("room3"), "Torch");
        // The touch alone shows the F button and the hero's bubble; nothing is lit until F is
        // pressed.
        Host.Touch(Body, torch.GetComponent<Collider2D>());
        Host.Step();
        Assert.True(Ctrl.fBtn.gameObject.activeSelf);
        Assert.True(GameObject.Find("Hero/Bubble"));

        // Right after the press the hero is in Light but the torch is not yet burning; it is lit
        // by the time the state is back to Idle.
        Press(Ctrl.fBtn);
        Assert.Equal("Light", State);
        Assert.False(torch.IsBurining);
        RunUntil(() => State == "Idle", 2);
        Assert.True(torch.IsBurining);
        Assert.Equal(1, GameMainData.curLightedTorchCount);
        // curLightIndexs is a list of torch indexes, each followed by '|'; room3's torch is
        // recorded as 2.
        Assert.Equal("2|", GameMainData.curLightIndexs);
        Assert.True(GameObject.Find("Torch/torch_fire") && GameObject.Find("Torch/torch_light"));
        // The dark material holds the lit torches: one torch gives _ItemCount 1 and puts its x in
        // _Item0.
        Assert.Equal(1, Dark.GetFloat("_ItemCount"));
        Assert.Equal(torch.transform.position.x, Dark.GetVector("_Item0").x, 3);
        Assert.True(RoomConfig.GetConfig("room3")["Torch"]);
        // Save entries have the form room+json; Contains rather than Equal lets other keys follow
        // Torch in room3's entry.
        Assert.Contains("room3+{\"Torch\":true", Saved.JsonModelData);

        // The position is saved a little after lighting while the hero still stands at the torch,
        // so the file is read again after 0.1 s.
        Host.Run(0.1f);
        GameData saved = Saved;
        Assert.Equal("room3", saved.SaveRoomName);
        // PosX matches the torch's x, not the hero's own position.
        Assert.Equal(torch.transform.position.x, saved.PosX, 3);
        Assert.Equal(1, saved.ScaleX);
        Assert.Equal(1, saved.curLightedTorchs);

        // Leaving and coming back to a lit torch shows neither the F button nor the bubble.
        Host.Untouch(Body, torch.GetComponent<Collider2D>());
        Host.Run(0.2f);
        Host.Touch(Body, torch.GetComponent<Collider2D>());
        Host.Step();
        Assert.False(Ctrl.fBtn.gameObject.activeSelf);
        Assert.False(GameObject.Find("Hero/Bubble"));
        Press(Ctrl.fBtn);
        // After 1 s the hero is Idle and both the count and the index list are unchanged, so
        // pressing F at a lit torch does nothing.
        Host.Run(1f);
        Assert.Equal("Idle", State);
        Assert.Equal(1, GameMainData.curLightedTorchCount);
        Assert.Equal("2|", GameMainData.curLightIndexs);
    }

    [Fact]
    public void LightingRoom4sTorchPlaysItsFrescoWithTheHeroFrozenThenGivesControlBack()
    {
        Hero hero = Play();
        BaseRoom room9 = Room("room9"); // another fresco room, its torch unlit: it must stay out of room4's fresco
        Torch torch = Near<Torch>(Room("room4"), "Torch");
        var camera = Find<CameraController>("Main Camera");
        LightTorch(torch);
        // One more frame so the fresco has started and its ShowMsgPanel exists for
        // FindObjectOfType.
        Host.Step();
        var msg = Object.FindObjectOfType<ShowMsgPanel>();
        Assert.Equal("壁画4", msg.showMsg.text);
        // While the fresco plays, the camera stops following, the hero cannot move, jump or
        // attack, and the movement, attack and pause buttons are hidden.
        Assert.False(camera.FollowHero);
        Assert.False(hero.CanMove || hero.CanJump || hero.CanAttack);
        Assert.False(Ctrl.leftBtn.gameObject.activeSelf || Ctrl.aBtn.gameObject.activeSelf || Ctrl.pasueBtn.gameObject.activeSelf);

        // After 1.5 s the camera has panned to (3, 2) and the hero is still frozen.
        Host.Run(1.5f);
        Assert.Equal(3, camera.transform.position.x, 2);
        Assert.Equal(2, camera.transform.position.y, 2);
        Assert.False(hero.CanMove);
        // The message panel closes with its text emptied once the captions end; only after that
        // does the camera follow the hero again.
        RunUntil(() => !msg.gameObject.activeSelf, 3);
        Assert.Equal(string.Empty, msg.showMsg.text);
        RunUntil(() => camera.FollowHero, 2);
        Assert.True(hero.CanMove && hero.CanJump && hero.CanAttack);
        Assert.True(Ctrl.leftBtn.gameObject.activeSelf && Ctrl.aBtn.gameObject.activeSelf);
        Host.Run(1f);
        // Precision 0 only requires the camera to be back near the hero after 1 s, not exactly on
        // his x.
        Assert.Equal(hero.transform.position.x, camera.transform.position.x, 0);
        // Lighting room4's torch records 壁画1 in the archive, saved in PictureData as its number
        // followed by '-'.
        Assert.Equal(new[] { ThingManager.壁画.壁画1 }, ArchiveManager.PictureList);
        Assert.Equal("0-", GameDataManager.Instance.gameData.PictureData);

        // a fresco with no captions still pans and gives control back
        room9.frescoProperty.myTextPros.waitTexts = new WaitText[0];
        // Leaving room4's torch first means only room9's torch is touched when F is pressed.
        Host.Untouch(Body, torch.GetComponent<Collider2D>());
        LightTorch(Near<Torch>(room9, "Torch"));
        Host.Step();
        Assert.False(camera.FollowHero);
        // Both conditions must hold together within the limit of 5, even with no captions in
        // between.
        RunUntil(() => camera.FollowHero && !msg.gameObject.activeSelf, 5);
        Assert.True(hero.CanMove);
    }

    [Fact]
    public void Room3sChestGivesTheNecklaceWhichOtherChestsWaitFor()
    {
        Play();
        // room5's chest is touched before room3's chest is opened, so a tip text shows and the
        // hand (X) button stays hidden.
        Collider2D other = Near<Collider2D>(Room("room5"), "Chest");
        Host.Touch(Body, other);
        Host.Step();
        Assert.True(Ctrl.tipText.gameObject.activeSelf);
        Assert.Equal("还有宝箱未打开！", Ctrl.tipText.text);
        Assert.False(Ctrl.xBtn.gameObject.activeSelf);
        // Leaving the chest hides the tip again.
        Host.Untouch(Body, other);
        Host.Step();
        Assert.False(Ctrl.tipText.gameObject.activeSelf);

        Chest chest = Near<Chest>(Room("room3"), "Chest");
        Host.Touch(Body, chest.GetComponent<Collider2D>());
        Host.Step();
        Assert.True(Ctrl.xBtn.gameObject.activeSelf);
        Press(Ctrl.xBtn);
        // X puts the hero in Get; the chest opens and isGetNecklace turns true within the limit of
        // 3.
        Assert.Equal("Get", State);
        RunUntil(() => GameMainData.isGetNecklace, 3);
        Assert.True(chest.isOpen);
        // An opened chest ends on its idle_open armature animation.
        Assert.Equal("idle_open", chest.GetComponent<UnityArmatureComponent>().animation.lastAnimationName);
        Assert.Equal("形制复杂的吊坠", Object.FindObjectOfType<CollectNoticePanel>().transform.Find("Title").GetComponent<Text>().text);
        Assert.Equal(new[] { ThingManager.重要物品.项链 }, ArchiveManager.JewelList);
        // The item is saved in JewelData as '0-', and room3's Chest flag becomes true in
        // RoomConfig.
        Assert.Equal("0-", GameDataManager.Instance.gameData.JewelData);
        Assert.True(RoomConfig.GetConfig("room3")["Chest"]);
    }

    [Fact]
    public void TakingAStoryItemRecordsItAndLeavesItOpened()
    {
        Play();
        Story story = Near<Story>(Room("room3"), "Story");
        Host.Touch(Body, story.GetComponent<Collider2D>());
        Host.Step();
        Press(Ctrl.xBtn);
        Assert.Equal("Get", State);
        RunUntil(() => story.isOpen, 2);
        Assert.Equal(new[] { ThingManager.剧情.羊皮地图 }, ArchiveManager.StoryList);
        Assert.Equal("0-", GameDataManager.Instance.gameData.ThingsStoryData);
        Assert.Equal("羊皮地图", Object.FindObjectOfType<CollectNoticePanel>().transform.Find("Title").GetComponent<Text>().text);
        // A taken story item hides its sprite, shows its close child and hides star, and its
        // RoomConfig flag ends false, unlike the true flags of lit torches and opened chests.
        Assert.False(story.GetComponent<SpriteRenderer>().enabled);
        Assert.True(story.transform.Find("close").gameObject.activeSelf);
        Assert.False(story.transform.Find("star").gameObject.activeSelf);
        Assert.False(RoomConfig.GetConfig("room3")["Story"]);
    }

    [Fact]
    public void AnEnergyStoneFliesToTheHeroAndWidensHisLight()
    {
        Hero hero = NewGame();
        Transform stone = Room("room1").transform.Find("EnergyStone");
        // The stone is picked up by the hero's first child collider, not by Body.
        Collider2D collector = hero.transform.GetChild(0).GetComponent<Collider2D>();
        float far = Vector3.Distance(stone.position, collector.transform.position);
        Host.Touch(collector, stone.GetComponent<Collider2D>());
        Host.Run(0.1f);
        // After 0.1 s the stone is at least 0.2 units closer to the collector, so it flies to the
        // hero rather than vanishing at once.
        Assert.True(Vector3.Distance(stone.position, collector.transform.position) < far - 0.2f);
        Host.Step(0.25f);                                 // a slow frame: several physics steps
        // Unity's bool conversion is false for a destroyed object, so this checks that the stone
        // was destroyed.
        Assert.False(stone);
        Host.Step();
        // One frame later the saved radius reads 20, while the shader's _HeroLight z reads 120.
        Assert.Equal(20, GameMainData.lastSavedLightRadius);
        Assert.Equal(120, Dark.GetVector("_HeroLight").z);
        Assert.True(hero.engeryPar.gameObject.activeSelf);
        Assert.Contains(Host.Played, p => p.clip.name == "getEngery");
        Assert.Null(hero.GetComponent<EnergyStone>());
    }

    // ---------- the rules these rest on ----------

    static void Take(Component item)
    {
        // Waits for Idle rather than for the item, so callers check results after the Get state
        // has ended.
        Host.Touch(Body, item.GetComponent<Collider2D>());
        Host.Step();
        Press(Ctrl.xBtn);
        RunUntil(() => State == "Idle", 2);
    }

    static void CloseNotice()
    {
        // The panel is looked up before waiting, because FindObjectOfType no longer returns it
        // once it is inactive.
        GameObject notice = Object.FindObjectOfType<CollectNoticePanel>().gameObject;
        // The tap comes after 0.5 s, and the wait for the notice to close has a limit of 3.
        Host.Run(0.5f);
        Host.Tap(notice);
        RunUntil(() => !notice.activeSelf, 3);
    }

    static void Reload(string room)
    {
        // The old room instance is gone afterwards, so callers fetch the room again with Room and
        // must check the new copy.
        RoomManager.Instance.UnLoadRoom(room);
        Host.Step();
    }

    [Fact]
    public void OnlyTheTorchTheHeroStaysAtLightsAndALitTorchComesBackLitWithItsRoom()
    {
        Play();
        Collider2D left = Near<Collider2D>(Room("room3"), "Torch");
        Torch torch = Near<Torch>(Room("room2"), "Torch");
        // Touching and then leaving room3's torch leaves no F button, so the later press reaches
        // only room2's torch.
        Host.Touch(Body, left);
        Host.Step();
        Host.Untouch(Body, left);
        Host.Step();
        Assert.False(Ctrl.fBtn.gameObject.activeSelf);
        LightTorch(torch);
        // Only room2's torch, index 1, is lit.
        Assert.False(left.GetComponent<Torch>().IsBurining);
        Assert.Equal("1|", GameMainData.curLightIndexs);

        Host.Untouch(Body, torch.GetComponent<Collider2D>());
        Reload("room2");
        // Right after the reload the dark material counts no lit items.
        Assert.Equal(0, Dark.GetFloat("_ItemCount"));
        torch = Room("room2").GetComponentInChildren<Torch>();
        // One frame later the reloaded torch is burning and counted on the material again, while
        // the global count stays 1, so a reload does not count the torch twice.
        Host.Step();
        Assert.True(torch.IsBurining);
        Assert.True(torch.transform.Find("torch_fire").gameObject.activeSelf);
        Assert.Equal(1, Dark.GetFloat("_ItemCount"));
        Assert.Equal(1, GameMainData.curLightedTorchCount);
    }

    [Fact]
    public void AfterTheNecklaceAnotherChestOpensAndAnOpenedChestOffersNothing()
    {
        Play();
        Chest necklace = Near<Chest>(Room("room3"), "Chest");
        Chest other = Near<Chest>(Room("room5"), "Chest");
        // CloseNotice dismisses the first notice, so the notice checked at the end belongs to the
        // second chest.
        Take(necklace);
        RunUntil(() => GameMainData.isGetNecklace, 2);
        CloseNotice();
        Host.Untouch(Body, necklace.GetComponent<Collider2D>());
        Host.Run(0.2f);
        // Touching the opened chest again shows no X button.
        Host.Touch(Body, necklace.GetComponent<Collider2D>());
        Host.Step();
        Assert.False(Ctrl.xBtn.gameObject.activeSelf);
        Host.Untouch(Body, necklace.GetComponent<Collider2D>());

        Take(other);
        // With isGetNecklace set, room5's chest no longer shows the waiting tip.
        Assert.False(Ctrl.tipText.gameObject.activeSelf);
        RunUntil(() => ArchiveManager.JewelList.Count == 2, 2);
        Assert.Equal(ThingManager.重要物品.宝石1, ArchiveManager.JewelList[1]);
        // JewelData grows in the order items are taken: '0-' and then '1-', so 宝石1 is the second
        // list entry.
        Assert.Equal("0-1-", GameDataManager.Instance.gameData.JewelData);
        Assert.Equal("橙宝石碎片", Object.FindObjectOfType<CollectNoticePanel>().transform.Find("Title").GetComponent<Text>().text);
        Assert.True(RoomConfig.GetConfig("room5")["Chest"]);
    }

    [Fact]
    public void AStoryItemIsTakenOnceAndStaysTakenWhenItsRoomComesBack()
    {
        Play();
        Story story = Near<Story>(Room("room3"), "Story");
        Take(story);
        CloseNotice();
        Host.Untouch(Body, story.GetComponent<Collider2D>());
        Host.Run(0.2f);
        Host.Touch(Body, story.GetComponent<Collider2D>());
        Host.Step();
        Assert.False(Ctrl.xBtn.gameObject.activeSelf);
        Host.Untouch(Body, story.GetComponent<Collider2D>());

        // After the reload the new Story instance, moved beside the hero again, starts open with
        // its sprite hidden.
        Reload("room3");
        story = Near<Story>(Room("room3"), "Story");
        Host.Step();
        Assert.True(story.isOpen);
        Assert.False(story.GetComponent<SpriteRenderer>().enabled);
        // Taking it again does nothing: no X button, still one story entry, and no active notice
        // panel.
        Take(story);
        Assert.False(Ctrl.xBtn.gameObject.activeSelf);
        Assert.Single(ArchiveManager.StoryList);
        Assert.Null(Object.FindObjectOfType<CollectNoticePanel>());
    }
}
