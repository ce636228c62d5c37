/*
 * Restores room15's torch on Start. A set Torch flag marks it burning and lights it, hero lighting
 * sets the flag and saves the room, and each move reports its position under room15.
 */
using UnityEngine;

public class Room15 : BaseRoom
{
    public Torch torch;
    protected override void Init()
    {
        roomName = "room15";
        linkedRoomNames = new string[] { "room13", "room14", "room16", "room17" };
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
