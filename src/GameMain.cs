/*
 * Scene entry point: caps the frame rate, broadcasts FADE_SOUND_ONLOAD, then prepares the global
 * game state either fresh or from the save. A new game clears the archive lists and sets default
 * light and bubble values before loading "room1". A loaded game reads everything from
 * GameDataManager.gameData and loads the saved room name. In both paths, all state is set before
 * LoadRoom is called.
 */
using UnityEngine;

public class GameMain : MonoBehaviour
{
    void Start()
    {
        Application.targetFrameRate = 60;
        EventCenter.Broadcast(EventType.FADE_SOUND_ONLOAD, true);
        GameMainData.needShowThing = false;//从一开始就禁用操作

        if (GameMainData._gameStartType == GameType.StartNewGame)
        {
            InitNewData();
        }
        else
        {
            InitLoadedData();
        }
    }

    private void InitNewData()
    {
        ArchiveManager.ClearAllList();

        // Defaults for a new game: no necklace, no lit torches and light state 1.
        GameMainData.isGetNecklace = false;
        GameMainData.curLightedTorchCount = 0;
        GameMainData.curLightIndexs = string.Empty;
        GameMainData.roomLightState = 1;
        GameMainData.lastSavedLightRadius = 0f;
        GameMainData.areadyShowedFirstBubble = false;
        RoomManager.Instance.LoadRoom("room1");
    }

    private void InitLoadedData()
    {
        // 清掉上次存档之后房间写下的状态，只留存档里的
        RoomConfig.ClearMyDict();
        //刷新自定义存档
        BaseManager<GameDataManager>.Instance.Load();

        //重置当前物品信息
        GameMainData.isGetNecklace = false;
        // gameData is read only after Load above. isGetNecklace was reset just before, so
        // InitLoaded sets it only when key item id 0 is in the save.
        ArchiveManager.InitLoaded(BaseManager<GameDataManager>.Instance.gameData.JewelData, ThingManager.MySaveType.重要物品);
        ArchiveManager.InitLoaded(BaseManager<GameDataManager>.Instance.gameData.ThingsStoryData, ThingManager.MySaveType.剧情);
        ArchiveManager.InitLoaded(BaseManager<GameDataManager>.Instance.gameData.PictureData, ThingManager.MySaveType.壁画);

        //点亮火炬
        GameMainData.curLightedTorchCount = BaseManager<GameDataManager>.Instance.gameData.curLightedTorchs;
        GameMainData.curLightIndexs = BaseManager<GameDataManager>.Instance.gameData.curLightIndexs;
        GameMainData.lastSavedLightRadius = BaseManager<GameDataManager>.Instance.gameData.lastSavedLightRadius;
        GameMainData.areadyShowedFirstBubble = BaseManager<GameDataManager>.Instance.gameData.areadyShowedFirstBubble;

        InitLoadLightState();

        RoomManager.Instance.LoadRoom(BaseManager<GameDataManager>.Instance.gameData.SaveRoomName);
    }

    /// <summary>
    /// Light state 1 calls EnableColor(0f) and state 2 calls EnableColor(0.847f). Any other value
    /// leaves DarkEffect as it is.
    /// </summary>
    private void InitLoadLightState()
    {
        GameMainData.roomLightState = BaseManager<GameDataManager>.Instance.gameData.roomLightState;
        if (GameMainData.roomLightState == 1)
        {
            DarkEffect.Instance.EnableColor(0f);
        }
        else if (GameMainData.roomLightState == 2)
        {
            DarkEffect.Instance.EnableColor(0.847f);
        }
    }
}
