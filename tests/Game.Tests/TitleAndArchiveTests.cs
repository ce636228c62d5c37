/*
 * Drives the title scene and the save archive through a test host. The tests cover the title's
 * fade-in, its buttons and music, continuing from one save, picking one of several saves from a
 * list, and reloading or quitting after the hero dies. Each test first writes save data through
 * GameDataManager and ArchiveManager, or plays up to a save, then taps title or game-over buttons.
 * It then checks what Main rebuilt: the room under [RoomManager], the hero's place and facing,
 * owned things, and torch and light state.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Item = ThingManager.重要物品;
using SaveType = ThingManager.MySaveType;

public class TitleAndArchiveTests : GameTest
{
    [Fact]
    public void TitleFadesInTheLogoThenShowsTheButtonsWithContinueOffAndPlaysItsMusic()
    {
        // Right after loading, the logo is below half opacity and the start button doesn't exist,
        // so the buttons only appear once the fade has run.
        Load("Start");
        Image logo = Find<Image>("Canvas/GameStartPanel");
        Assert.True(logo.color.a < 0.5f);
        Assert.False(GameObject.Find("StartGameBtn"));

        Host.Run(1.2f);
        // After 1.2 seconds the logo alpha is 1 to two decimals, and continue is shown but not
        // interactable, since this test wrote no save first.
        Assert.Equal(1, logo.color.a, 2);
        Assert.True(GameObject.Find("StartGameBtn") && GameObject.Find("ContinueGameBtn"));
        Assert.True(Find<Button>("StartGameBtn").interactable);
        Assert.False(Find<Button>("ContinueGameBtn").interactable);
        Assert.Contains(Host.Played, p => p.source == AudioManager.Instance.bgmAS && p.clip.name == "startBGM");
    }

    [Fact]
    public void ContinueWithOneSaveRestoresRoomHeroItemsTorchesAndLight()
    {
        GameDataManager saves = GameDataManager.Instance;
        // Things are recorded by save type and index: important-item indices 0 and 4 come back
        // below as Item.项链 and Item.宝石4, story 1 as 土之纹章 and picture 2 as 壁画3.
        ArchiveManager.SetThing(SaveType.重要物品, 0);
        ArchiveManager.SetThing(SaveType.重要物品, 4);
        ArchiveManager.SetThing(SaveType.剧情, 1);
        ArchiveManager.SetThing(SaveType.壁画, 2);
        // The lists are cleared after recording, so the lists checked after continuing must be
        // refilled from the save.
        ArchiveManager.ClearAllList();
        saves.gameData.UpdatePlayerData(new Vector4(3, -6.45f, 0, -1), "room5");   // at the rooms' height
        saves.gameData.curLightedTorchs = 2;
        saves.gameData.curLightIndexs = "1|3|";
        saves.gameData.roomLightState = 2;
        saves.Save();

        TapOnTitle("ContinueGameBtn");
        Host.Run(0.5f);

        Assert.Equal("Main", Host.ActiveScene);
        Assert.NotNull(GameObject.Find("[RoomManager]/room5(Clone)"));
        // The saved Vector4's x and y give the position and its w of -1 the x scale, so the hero
        // faces the same way as when saved.
        Assert.Equal(new Vector3(3, -6.45f, 0), Hero.Instance.transform.position);   // standing where saved
        Assert.Equal(-1, Hero.Instance.transform.localScale.x);
        Assert.True(Hero.Instance.CanMove);
        Assert.Equal(new[] { Item.项链, Item.宝石4 }, ArchiveManager.JewelList);
        Assert.True(GameMainData.isGetNecklace);
        Assert.Equal(new[] { ThingManager.剧情.土之纹章 }, ArchiveManager.StoryList);
        Assert.Equal(new[] { ThingManager.壁画.壁画3 }, ArchiveManager.PictureList);
        Assert.Equal(2, GameMainData.curLightedTorchCount);
        Assert.Equal("1|3|", GameMainData.curLightIndexs);
        Assert.Equal(2, GameMainData.roomLightState);
        Assert.Equal(0.847f, Find<SpriteRenderer>("DarkEffect").material.GetFloat("_Darkness"), 3);
    }

    [Fact]
    public void SeveralSavesAreListedAndThePickedOneIsLoaded()
    {
        // Each archive is saved under the current archive name set just before Save, so slotA
        // holds room2 and slotB room3.
        foreach (var (name, room) in new[] { ("slotA", "room2"), ("slotB", "room3") })
        {
            GameMainData.curReadedArchiveName = name;
            GameDataManager.Instance.gameData.UpdatePlayerData(new Vector4(1, 0, 0, 1), room);
            GameDataManager.Instance.Save();
        }
        // With the current name cleared, continue opens the archive list rather than loading
        // directly, as the panel check below shows.
        GameMainData.curReadedArchiveName = string.Empty;

        TapOnTitle("ContinueGameBtn");
        Host.Step();
        Transform content = GameObject.Find("Canvas/ReadingaArchivePanel/Content").transform;
        Assert.Equal(new[] { "slotA", "slotB" }, Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).name));
        Assert.False(GameObject.Find("Canvas/GameStartPanel"));

        Host.Tap(GameObject.Find("Canvas/ReadingaArchivePanel/back"));
        Assert.False(GameObject.Find("Canvas/ReadingaArchivePanel"));
        Assert.True(GameObject.Find("StartGameBtn") && GameObject.Find("ContinueGameBtn"));

        // Reopening after back rebuilds the list with exactly two entries, not four.
        Host.Tap(GameObject.Find("ContinueGameBtn"));
        Assert.Equal(2, content.childCount);
        // Picking an entry first only sets the current archive name; the scene stays on Start for
        // 1.5 seconds and reaches Main within 2 more, with only the picked room loaded.
        Host.Tap(content.Find("slotB").gameObject);
        Assert.Equal("slotB", GameMainData.curReadedArchiveName);
        Host.Run(1.5f);
        Assert.Equal("Start", Host.ActiveScene);
        RunUntil(() => Host.ActiveScene == "Main", 2);
        Host.Step();
        Assert.NotNull(GameObject.Find("[RoomManager]/room3(Clone)"));
        Assert.Null(GameObject.Find("[RoomManager]/room2(Clone)"));
    }

    [Fact]
    public void GameOverReloadsTheLastSaveOrGoesBackToTheTitle()
    {
        Hero hero = NewGame();
        // This position in room2 at x 2 is what the reload below restores; the chest and necklace
        // are taken only afterwards.
        Room("room2").OnUpdatePos("room2", new Vector3(2, 0, 0));
        Transform chest = Room("room3").transform.Find("Chest");   // opened after the save
        chest.position = hero.transform.position + Vector3.right;
        Host.Touch(hero.GetComponent<Collider2D>(), chest.GetComponent<Collider2D>());
        Host.Step();
        Host.Tap(GameObject.Find("Canvas/HeroCtrlPanel/XBtn"));
        RunUntil(() => Time.timeScale == 0, 4);       // its notice, then the collect panel
        Host.Tap(GameObject.Find("CollectNoticePanel(Clone)"));
        RunUntil(() => GameObject.Find("CollectPanel(Clone)/CloseBtn"), 2);
        Host.Tap(GameObject.Find("CollectPanel(Clone)/CloseBtn"));
        Assert.True(GameMainData.isGetNecklace);
        // Damage equal to the hit point limit kills from full health and brings the game-over
        // panel, whose buttons appear only after about a second.
        hero.Damage(hero.HpUpLimit);
        GameObject panel = null;
        RunUntil(() => (panel = GameObject.Find("GameOverPanel(Clone)")) != null, 2);
        Assert.Equal("Dead", State);
        Button read = panel.transform.Find("ReadArchiveBtn").GetComponent<Button>();
        Assert.False(read.gameObject.activeSelf);
        Host.Run(1.1f);
        Assert.True(read.gameObject.activeSelf && panel.transform.Find("BackMainGameBtn").gameObject.activeSelf);

        Host.Tap(read.gameObject);
        RunUntil(() => !hero, 3);
        Host.Step();
        Assert.Equal("Main", Host.ActiveScene);
        Assert.Equal("shaodata", GameMainData.curReadedArchiveName);
        Assert.NotNull(GameObject.Find("[RoomManager]/room2(Clone)"));
        Assert.Equal(2, Hero.Instance.transform.position.x, 3);
        Assert.True(Hero.Instance.CanMove);
        // Chest config and necklace flag return to their saved values, undoing what happened after
        // the save; a second death then uses the other button to reach Start.
        Assert.False(RoomConfig.GetConfig("room3")["Chest"]);      // closed again, necklace not owned
        Assert.False(GameMainData.isGetNecklace);

        Hero.Instance.Damage(Hero.Instance.HpUpLimit);
        RunUntil(() => GameObject.Find("GameOverPanel(Clone)/BackMainGameBtn"), 3);
        Host.Tap(GameObject.Find("GameOverPanel(Clone)/BackMainGameBtn"));
        Host.Step();
        Assert.Equal("Start", Host.ActiveScene);
    }
}
