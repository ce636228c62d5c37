/*
 * Keeps the per-room state of switchable objects as SimpleJSON nodes in a static cache keyed by
 * room name. InitMySaveConfig fills the cache from the save string, GetConfig serves a room's node
 * and falls back to parsing its default, and SetConfig replaces it. ClearMyDict empties the cache,
 * so later reads start again from the defaults.
 */
using SimpleJSON;
using System.Collections.Generic;
/// <summary>
/// 记录其中的开关状态
/// </summary>
public static class RoomConfig
{
    /// <summary>
    /// Default state for each room as JSON object text; it is parsed only when a room has no cached
    /// entry.
    /// </summary>
    public static Dictionary<string, string> roomDefaultConfigDic = new Dictionary<string, string>()
    {
        {"room1","{\"Firebrand\":true,\"EnergyStone\":true,\"Vines1\":true}"},
        {"room2","{\"Torch\":false}"},
        {"room3","{\"Torch\":false,\"EnergyStone\":true,\"Story\":true,\"Chest\":false}"},
        {"room4","{\"Torch\":false}"},
        {"room5","{\"Torch\":false,\"Vines2\":true,\"Vines1\":true,\"Chest\":false}"},
        {"room6","{\"Torch\":false,\"Vines1\":true,\"Vines2\":true,\"Bat1\":true,\"Bat2\":true,\"Bat3\":true,\"Bat4\":true,\"Bat5\":true,\"EnergyStone\":true,\"Story\":true}"},
        {"room7","{\"Box\":[-3.24,-2.84,0],\"Switch\":false,\"Ents\":false,\"Story\":true}"},
        {"room8","{\"Box\":[-6.41,12.53,10],\"Torch\":false,\"Vines\":true,\"EnergyStone\":true,\"Chest\":false}"},
        {"room9","{\"Torch\":false}"},
        {"room10","{\"Torch\":false,\"Vines\":true,\"Box1\":[1.56,1.73,10],\"Box2\":[2.37,-3.06,10],\"Switch1\":false,\"Ents1\":false,\"Switch2\":false,\"Ents2\":false,\"Story\":true}"},
        {"room11","{\"Torch\":false,\"EnergyStone\":true,\"Switch\":false,\"Ents\":false}"},
        {"room12","{\"Torch\":false,\"EnergyStone\":true,\"Box1\":[2.7,-2.47,10],\"Box2\":[-16.68,-1.85,10],\"Switch1\":false,\"Ents1\":false,\"Switch2\":false,\"Ents2\":false,\"Switch3\":false,\"Ents3\":false,\"Switch4\":false,\"Ents4\":false,\"Switch5\":false,\"Ents5\":false,\"Switch6\":false,\"Ents6\":false,\"Switch7\":false,\"Ents7\":false,\"Switch8\":false,\"Ents8\":false,\"Switch9\":false,\"Ents9\":false,\"Switch10\":false,\"Ents10\":false,\"Switch11\":false,\"Ents11\":false}"},
        {"room13","{\"Torch\":false}"},
        {"room14","{\"Story\":true}"},
        {"room15","{\"Torch\":false}"},
        {"room16","{\"Torch\":false,\"StoneDoor\":false}"},
        {"room17","{\"EnergyStone\":true,\"Chest\":false}"},
        {"room18","{\"Torch\":false,\"sword\":false}"},
        {"room19","{}"},
        {"room20","{}"},
    };

    static Dictionary<string, JSONNode> roomConfigDic = new Dictionary<string, JSONNode>();

    /// <summary>
    /// 初始化当前自己房间里的内容
    /// </summary>
    public static void InitMySaveConfig()
    {
        GameData data = BaseManager<GameDataManager>.Instance.gameData;

        // The save string holds entries split by '|', each written as room name, '+', JSON; for
        // example, "room2+{\"Torch\":true}|" yields one entry for room2, and the empty piece after
        // the final '|' is skipped.
        string[] roomStrs = data.JsonModelData.Split('|');
        for (int i = 0; i < roomStrs.Length; i++)
        {
            if (roomStrs[i] != string.Empty)
            {
                string[] strings = roomStrs[i].Split('+');
                JSONNode roomJson = JSONNode.Parse(strings[1]);
                // A saved entry overwrites any node already cached for the same room, so a later
                // duplicate in the string wins.
                if (roomConfigDic.ContainsKey(strings[0]))
                {
                    roomConfigDic[strings[0]] = roomJson;
                }
                else
                {
                    roomConfigDic.Add(strings[0], roomJson);
                }
            }
        }
    }

    /// <summary>
    /// 获取当前房间配置数据
    /// </summary>
    /// <param name="roomName"></param>
    /// <returns></returns>
    public static JSONNode GetConfig(string roomName)
    {
        if (!roomConfigDic.ContainsKey(roomName))
        {
            // A room missing from the cache gets its default parsed and stored, so later calls
            // return that stored node; a name missing from the defaults makes the dictionary
            // indexer throw KeyNotFoundException.
            roomConfigDic.Add(roomName, GetDefaultConfig(roomName));
        }

        return roomConfigDic[roomName];
    }

    /// <summary>
    /// 获取默认变化配置数据
    /// </summary>
    /// <param name="roomName"></param>
    /// <returns></returns>
    public static JSONNode GetDefaultConfig(string roomName)
    {
        // Parses the text anew on each call, so each result is a fresh node not held in the cache.
        return JSON.Parse(roomDefaultConfigDic[roomName]);
    }

    public static void SetConfig(string roomName, JSONNode roomConfig)
    {
        if (!roomConfigDic.ContainsKey(roomName))
        {
            roomConfigDic.Add(roomName, roomConfig);
        }
        else
        {
            roomConfigDic[roomName] = roomConfig;
        }
    }

    public static void ClearMyDict()
    {
        if (roomConfigDic != null)
        {
            roomConfigDic.Clear();
        }
    }
}
