/*
 * Keeps only the rooms around the player instantiated. Rooms are loaded from prefabs as children
 * of this object and tracked by name, and OnEnterRoom loads the entered room's missing links and
 * unloads loaded rooms that hang off already-loaded links but are not linked to the entered room.
 * Unloading also removes a room's torch from DarkEffect before destroying it.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 房间管理器
/// </summary>
public class RoomManager : MonoBehaviour
{
    const string roomPath = "Prefabs/Rooms";

    private static RoomManager _instance;
    /// <summary>
    /// 保存已加载房间的字典
    /// </summary>
    Dictionary<string, BaseRoom> loadedRoomDic = new Dictionary<string, BaseRoom>();

    public static RoomManager Instance
    {
        get
        {
            // Reuses a RoomManager already in the scene, creating a new GameObject with one only
            // when none is found.
            if (_instance == null)
            {
                _instance = FindObjectOfType<RoomManager>();
            }
            if (_instance == null)
            {
                GameObject go = new GameObject("[RoomManager]");
                _instance = go.AddComponent<RoomManager>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        // Rooms are instantiated under this transform, so this fixed position offsets every loaded
        // room.
        transform.position = new Vector3(-10012.26f, -6.450466f, 0);
    }

    /// <summary>
    /// 加载房间
    /// </summary>
    /// <param name="roomName"></param>
    public void LoadRoom(string roomName)
    {
        //避免重复加载
        if (!loadedRoomDic.ContainsKey(roomName))
        {
            GameObject roomPrefab = ResourcesManager.Instance.LoadPrefab(roomPath, roomName);

            GameObject room = Instantiate(roomPrefab, transform);
            BaseRoom roomScript = room.GetComponent<BaseRoom>();
            loadedRoomDic.Add(roomName, roomScript);
        }
    }

    /// <summary>
    /// 卸载房间
    /// </summary>
    /// <param name="roomName"></param>
    public void UnLoadRoom(string roomName)
    {
        if (loadedRoomDic.ContainsKey(roomName))
        {
            BaseRoom room = loadedRoomDic[roomName];
            loadedRoomDic.Remove(roomName);

            // Only the first Torch found under the room is removed from DarkEffect.
            if (room.GetComponentInChildren<Torch>() != null)
            {
                //把需要卸载的从黑暗控制类中移除
                DarkEffect.Instance.RemoveUnLoadItem(room.GetComponentInChildren<Torch>().transform);
            }

            //销毁该物体
            Destroy(room.gameObject);
        }
    }

    /// <summary>
    /// 进入房间的方法
    /// </summary>
    /// <param name="room"></param>
    public void OnEnterRoom(BaseRoom room)
    {
        List<string> linkedRoomNames = new List<string>();
        linkedRoomNames.AddRange(room.linkedRoomNames);

        List<string> unloadKeys = new List<string>();

        //检查和自己关联的房间是存在场景，如果没被加载进来，就把它加载进来
        for (int i = 0; i < linkedRoomNames.Count; i++)
        {
            //加载房间
            if (!loadedRoomDic.ContainsKey(linkedRoomNames[i]))
            {
                LoadRoom(linkedRoomNames[i]);
            }
            else
            {
                // Already-loaded links are kept, and their own links are checked next. For
                // example, entering room3, linked to room2 and room4, with room2 loaded and linked
                // to room1 and room3, unloads room1 if it is loaded, since it is neither a link of
                // room3 nor room3 itself. Current links are never unloaded there, so
                // loadedRoomDic[unloadKeys[i]] stays valid throughout.
                unloadKeys.Add(linkedRoomNames[i]);
            }
        }
        //把没和自己关联但是加载的房间卸载掉，避免浪费内存
        for (int i = 0; i < unloadKeys.Count; i++)
        {
            //先检查要卸载的房间下面有没有加载房间
            for (int j = 0; j < loadedRoomDic[unloadKeys[i]].linkedRoomNames.Length; j++)
            {
                //如果在要卸载的房间关联的房间中是加载房间，但不是能和它关联房间，也不是主房间
                if (loadedRoomDic.ContainsKey(loadedRoomDic[unloadKeys[i]].linkedRoomNames[j]) &&
                      !linkedRoomNames.Contains(loadedRoomDic[unloadKeys[i]].linkedRoomNames[j]) &&
                      loadedRoomDic[unloadKeys[i]].linkedRoomNames[j] != room.roomName)
                {
                    //执行卸载房间
                    UnLoadRoom(loadedRoomDic[unloadKeys[i]].linkedRoomNames[j]);
                }
            }
            if (!linkedRoomNames.Contains(unloadKeys[i]) && unloadKeys[i] != room.roomName)
            {
                UnLoadRoom(unloadKeys[i]);
            }
        }
    }
}
