/*
 * Checks saving and loading in two ways. The first is a full run that lights a torch, reads the
 * save file and then restarts on the same data folder through Continue. The second is direct calls
 * into GameData, RoomConfig, ArchiveManager and GameDataManager. The restart clears RoomConfig and
 * the torch statics by hand, so Continue has to rebuild them from the file.
 */
using System.IO;
using SimpleJSON;
using StandIn;
using UnityEngine;
using Xunit;
using Item = ThingManager.重要物品;
using SaveType = ThingManager.MySaveType;

public class SaveTests : GameTest
{
    [Fact]
    public void LightingATorchSavesTheRoomAndAFreshProgramLoadsIt()
    {
        Hero hero = NewGame();
        GameMainData.areadyShowedFirstBubble = true;       // room1's vines burnt on the way
        BaseRoom room = Room("room2");
        Torch torch = room.GetComponentInChildren<Torch>();
        torch.transform.position = hero.transform.position + Vector3.right;
        Host.Touch(hero.GetComponent<Collider2D>(), torch.GetComponent<Collider2D>());
        Host.Tap(GameObject.Find("Canvas/HeroCtrlPanel/FBtn"));
        RunUntil(() => torch.IsBurining && State == "Idle", 2);
        Host.Step();                                      // standing by the lit torch saves the position

        // Only one archive file exists, named shaodata.json.
        Assert.Equal(new[] { "shaodata.json" }, GameDataManager.Instance.GetAllFiles());
        GameData saved = JsonUtility.FromJson<GameData>(File.ReadAllText(Path.Combine(dataDir, "Save", "shaodata.json")));
        Assert.Equal("room2", saved.SaveRoomName);
        Assert.Equal(torch.transform.position.x, saved.PosX, 3);
        // Each entry joins the room name and the room JSON with '+' and ends with '|'.
        Assert.Equal("room2+{\"Torch\":true}|", saved.JsonModelData);
        Assert.Equal(1, saved.curLightedTorchs);
        Assert.Equal("1|", saved.curLightIndexs);

        // A fresh program on the same data folder (statics as at launch): title -> Continue.
        Scenes.Setup();
        RoomConfig.ClearMyDict();
        GameMainData.curLightedTorchCount = 0;
        GameMainData.curLightIndexs = string.Empty;
        // Two frames after Continue, the Main scene is active with room2 restored from the file.
        TapOnTitle("ContinueGameBtn");
        Host.Step();
        Host.Step();
        Assert.Equal("Main", Host.ActiveScene);
        Assert.True(GameObject.Find("[RoomManager]/room2(Clone)").GetComponentInChildren<Torch>().IsBurining);
        Assert.True(RoomConfig.GetConfig("room2")["Torch"]);
        Assert.Equal(1, GameMainData.curLightedTorchCount);
        Assert.Equal("1|", GameMainData.curLightIndexs);
    }

    [Fact]
    public void SetJsonModelDataAddsARoomOnceThenReplacesItsEntry()
    {
        var data = new GameData();
        // Setting a room that is already present replaces its entry in place, so the order of
        // first insertion is kept.
        data.SetJsonModelData("room3", "{\"Torch\":true,\"Story\":true}");
        data.SetJsonModelData("room2", "{\"Torch\":true}");
        Assert.Equal("room3+{\"Torch\":true,\"Story\":true}|room2+{\"Torch\":true}|", data.JsonModelData);

        data.SetJsonModelData("room3", "{\"Torch\":true,\"Story\":false}");
        Assert.Equal("room3+{\"Torch\":true,\"Story\":false}|room2+{\"Torch\":true}|", data.JsonModelData);

        // a name inside another room's name, and two rooms holding the same text
        data.SetJsonModelData("room12", "{\"Torch\":true}");
        data.SetJsonModelData("room1", "{\"Vines1\":true}");
        // Replacing room12 after room1 was added leaves room1 alone, although 'room1' is a prefix
        // of 'room12' and room12's old text also appears in room2's entry.
        data.SetJsonModelData("room12", "{\"Torch\":false}");
        Assert.Equal("room3+{\"Torch\":true,\"Story\":false}|room2+{\"Torch\":true}|room12+{\"Torch\":false}|room1+{\"Vines1\":true}|", data.JsonModelData);
    }

    [Fact]
    public void RoomConfigCachesDefaultsAndMergesTheSavedRooms()
    {
        // GetConfig returns a cached node, so writing to it changes later GetConfig results but
        // not GetDefaultConfig.
        JSONNode room2 = RoomConfig.GetConfig("room2");
        room2["Torch"] = true;
        Assert.True(RoomConfig.GetConfig("room2")["Torch"]);
        Assert.False(RoomConfig.GetDefaultConfig("room2")["Torch"]);

        // InitMySaveConfig merges the saved entries over the cache: the saved Story false wins
        // over the value set for room3, room5 is added, and room2's cached change is kept.
        RoomConfig.SetConfig("room3", JSON.Parse("{\"Story\":true}"));
        GameDataManager.Instance.gameData.JsonModelData = "room3+{\"Story\":false}|room5+{\"Torch\":true}|";
        RoomConfig.InitMySaveConfig();
        Assert.True(RoomConfig.GetConfig("room2")["Torch"]);
        Assert.False(RoomConfig.GetConfig("room3")["Story"]);
        Assert.True(RoomConfig.GetConfig("room5")["Torch"]);

        // ClearMyDict drops the cache, so room2 falls back to its default.
        RoomConfig.ClearMyDict();
        Assert.False(RoomConfig.GetConfig("room2")["Torch"]);
    }

    [Fact]
    public void ArchiveManagerKeepsEachThingOnceAndParsesWhatItSaved()
    {
        GameData data = GameDataManager.Instance.gameData;
        // The repeated 2 is ignored; entries are appended as the number followed by '-' in the
        // order they are first set.
        ArchiveManager.SetThing(SaveType.重要物品, 2);
        ArchiveManager.SetThing(SaveType.重要物品, 5);
        ArchiveManager.SetThing(SaveType.重要物品, 2);
        ArchiveManager.SetThing(SaveType.剧情, 0);
        Assert.Equal("2-5-", data.JewelData);
        Assert.Equal("0-", data.ThingsStoryData);
        Assert.Equal(new[] { Item.宝石2, Item.宝石5 }, ArchiveManager.JewelList);

        // InitLoaded replaces the list: the repeated 5 and the non-number x are skipped, leaving
        // 4, 5 and 6.
        ArchiveManager.InitLoaded("4-5-5-x-6-", SaveType.重要物品);
        Assert.Equal(new[] { Item.宝石4, Item.宝石5, Item.宝石6 }, ArchiveManager.JewelList);
        Assert.False(GameMainData.isGetNecklace);
        Assert.True(ArchiveManager.GetSpecifyNumberGem(ThingManager.宝石类型.绿宝石, 3));
        Assert.False(ArchiveManager.GetSpecifyNumberGem(ThingManager.宝石类型.黄宝石, 1));

        // Loading '0-' gives the 项链 entry alone and sets isGetNecklace, so the flag follows the
        // loaded list.
        ArchiveManager.InitLoaded("0-", SaveType.重要物品);
        Assert.Equal(new[] { Item.项链 }, ArchiveManager.JewelList);
        Assert.True(GameMainData.isGetNecklace);
        // An empty string gives an empty list.
        ArchiveManager.InitLoaded(string.Empty, SaveType.剧情);
        Assert.Empty(ArchiveManager.StoryList);
    }

    [Fact]
    public void LoadingAMissingArchiveGivesFreshData()
    {
        GameDataManager manager = GameDataManager.Instance;
        // An archive name with no file gives fresh GameData with a null room and empty
        // JsonModelData, and writes no new file.
        manager.gameData.UpdatePlayerData(new Vector4(1, 2, 3, -1), "room9");
        manager.Save();
        GameMainData.curReadedArchiveName = "other";
        manager.Load();
        Assert.Null(manager.gameData.SaveRoomName);
        Assert.Equal(string.Empty, manager.gameData.JsonModelData);
        Assert.Equal(new[] { "shaodata.json" }, manager.GetAllFiles());
    }
}
