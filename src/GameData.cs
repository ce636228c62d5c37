/*
 * Holds one player's save record: name, volume, saved room and position, and item and torch
 * progress stored as strings. SetJsonModelData keeps room model configs packed as "room+config|"
 * entries, appending or replacing them. UpdatePlayerData copies position and x scale from a
 * Vector4.
 */
using UnityEngine;


/// <summary>
/// 玩家信息数据
/// </summary>
public class GameData
{
    //按顺序存放房间配置  例： zhalian_water_rock_up,3_5_42_14_14|0_0_0_0_0|
    public string key;//用来寻找房间的名字，方便做删除或者修改
    public string PlayerName;
    public float MusicVolume;
    //添加玩家存档的内容
    public string SaveRoomName;
    public float PosX;
    public float PosY;
    public float PosZ;
    public float ScaleX;
    public string JsonModelData;//地上的点燃火炬和保存过的场景中的模型配置
    public string ThingsStoryData;
    public string PictureData;
    public string JewelData;
    public int curLightedTorchs;
    public string curLightIndexs;
    public int roomLightState;
    public float lastSavedLightRadius;
    public bool areadyShowedFirstBubble;

    public GameData()
    {
        PlayerName = "开心娱乐";
        MusicVolume = 0.6f;
        JsonModelData = string.Empty;
        ThingsStoryData = string.Empty;
        PictureData = string.Empty;
        JewelData = string.Empty;
        curLightedTorchs = 0;
        curLightIndexs = string.Empty;
        roomLightState = 0;
        lastSavedLightRadius = 0;
        areadyShowedFirstBubble = false;
    }

    public Vector3 GetPos
    {
        get { return new Vector3(PosX, PosY, PosZ); }
    }

    //根据玩家操作，修改相应场景火炬数据
    public void SetJsonModelData(string roomName, string configJson)
    {
        // The leading "|" makes matches start at an entry boundary. For example, with data
        // "ab+x|", room "b" searches "|ab+x|" for "|b+" and finds nothing, so an entry is
        // appended.
        if (!("|" + JsonModelData).Contains("|" + roomName + "+"))
        {
            JsonModelData += roomName + "+" + configJson + "|";
        }
        else
        {
            // The trailing "|" yields an empty last piece, which is skipped, so the rebuilt string
            // keeps the "room+config|" layout.
            string[] roomDatas = JsonModelData.Split('|');
            string result = string.Empty;
            for (int i = 0; i < roomDatas.Length; i++)
            {
                if (roomDatas[i] != string.Empty)
                {
                    string[] tempData = roomDatas[i].Split('+');
                    if (tempData[0] == roomName)
                    {
                        tempData[1] = configJson;
                    }
                    result += tempData[0] + "+" + tempData[1] + "|";
                }
            }
            JsonModelData = result;
        }
    }

    //更新目前活动的玩家信息数据
    public void UpdatePlayerData(Vector4 target,string roomName)
    {
        SaveRoomName = roomName;
        PosX = target.x;
        PosY = target.y;
        PosZ = target.z;
        // For example, (1, 2, 0, -1) stores position (1, 2, 0) and ScaleX -1.
        ScaleX = target.w;
    }
}
