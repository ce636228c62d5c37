/*
 * Restores room16's torch and stone door on Start. The door is found among the room's children,
 * opened at once when its flag is set, and its open callback sets that flag. The torch follows the
 * usual wiring: it is lit from its flag, lighting it sets the flag and saves, and moving it
 * reports its position.
 */
using UnityEngine;

public class Room16 : BaseRoom
{
    public Torch torch;
    private StoneDoor stoneDoor;
    protected override void Init()
    {
        roomName = "room16";
        linkedRoomNames = new string[] { "room13", "room14", "room15", "room17", "room18" };
    }
    void Start()
    {
        InitObject();
    }

    private void InitObject()
    {
        stoneDoor=GetComponentInChildren<StoneDoor>();
        torch.onMoveSave = delegate() {
            OnUpdatePos(roomName,torch.transform.position);
        };
        if (configJson["Torch"])
        {
            torch.IsBurining=true;
            torch.LightingOn();
        }

        if(configJson["StoneDoor"]) {
            stoneDoor.OpenDoor();
        }
        torch.onHeroLight = delegate () {
            configJson["Torch"] = true;
            OnSaveData(roomName);
        };

        stoneDoor.onOpenDoor= delegate(){
            configJson["StoneDoor"]=true;
        };
    }

}
