/*
 * Base class for rooms. In Awake each room runs the subclass's Init first, loads the saved room
 * configs when the game is continued, then reads its own JSON config by roomName. When the player
 * enters its trigger, it reports itself to RoomManager. OnDestroy writes the config back to
 * RoomConfig. OnUpdatePos records the player position and, for the matching room, persists the
 * config together with torch and bubble state.
 */
using DG.Tweening;
using SimpleJSON;
using UnityEngine;

public abstract class BaseRoom : MonoBehaviour
{
    protected GameDataManager gameDataManager;

    [Header("-- 壁画特效信息 --")]
    public FrescoProperty frescoProperty;

    //当前场景索引
    public string roomName;

    //连通的房间
    public string[] linkedRoomNames;

    protected JSONNode configJson;

    protected abstract void Init();

    /// <summary>
    /// Packs the torch's x and y with the hero's current z and x scale (its facing) into one
    /// Vector4. In the base implementation, data is saved only when roomName matches this room.
    /// </summary>
    public virtual void OnUpdatePos(string roomName, Vector3 torchPos)
    {
        Vector4 pos = new Vector4(torchPos.x, torchPos.y, Hero.Instance.transform.position.z, Hero.Instance.transform.localScale.x);
        gameDataManager.gameData.UpdatePlayerData(pos, roomName);

        OnSaveData(roomName);
    }

    protected virtual void OnSaveData(string roomName)
    {
        if (this.roomName == roomName)
        {
            SaveData();
        }
    }

    private void SaveData()
    {
        // configJson is set in Awake, so saving needs Awake to have run.
        gameDataManager.gameData.SetJsonModelData(roomName, configJson.ToString());

        // Torch progress and the first-bubble flag come from static GameMainData, so they are
        // saved alongside the room config.
        gameDataManager.gameData.curLightedTorchs = GameMainData.curLightedTorchCount;
        gameDataManager.gameData.curLightIndexs = GameMainData.curLightIndexs;
        gameDataManager.gameData.roomLightState = GameMainData.roomLightState;

        gameDataManager.gameData.lastSavedLightRadius = GameMainData.lastSavedLightRadius;

        gameDataManager.gameData.areadyShowedFirstBubble = GameMainData.areadyShowedFirstBubble;
        
        gameDataManager.Save();
    }

    protected void Awake()
    {
        Init();
        // Saved configs are loaded into RoomConfig before GetConfig below, so a continued game
        // reads saved room state.
        if (GameMainData._gameStartType == GameType.ContinueGame)
        {
            RoomConfig.InitMySaveConfig();
        }
        configJson = RoomConfig.GetConfig(roomName);
        gameDataManager = GameDataManager.Instance;
    }

    protected void OnDestroy()
    {
        // Hands the config, with any changes made while this room existed, back to RoomConfig
        // under roomName.
        RoomConfig.SetConfig(roomName, configJson);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == TagManager.PLAYER)
        {
            RoomManager.Instance.OnEnterRoom(this);
        }
    }

    protected virtual void ProcessFresco()
    {
        GameObject.FindObjectOfType<HeroCtrlPanel>().VisibleControlBtns(false);
    }
}
