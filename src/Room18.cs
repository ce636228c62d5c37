/*
 * Restores room18's torch on Start. The Torch flag marks it burning and lit, hero lighting sets
 * the flag and saves room18, and moving it reports its new position under the room name.
 */
using UnityEngine;

public class Room18 : BaseRoom
{
    public Torch torch;
    protected override void Init()
    {
        roomName = "room18";
        linkedRoomNames = new string[] { "room13", "room14", "room15", "room16", "room17" };
    }
    void Start()
    {
        InitObject();
    }

    private void InitObject()
    {
        torch.onMoveSave = delegate() {
            OnUpdatePos(roomName,torch.transform.position);
        };
        if (configJson["Torch"])
        {
            torch.IsBurining=true;
            torch.LightingOn();
        }
        torch.onHeroLight = delegate () {
            configJson["Torch"] = true;
            OnSaveData(roomName);
        };
    }
}
