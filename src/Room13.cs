/*
 * Restores room13's torch on Start and ties it to the fresco event. When the Torch flag is unset
 * the room listens for STARTPLAY_FRESCO. When the event arrives and the torch is burning, the room
 * runs the base fresco step, broadcasts PLAY_FRESCO with frescoProperty and stops listening.
 */
using UnityEngine;

public class Room13 : BaseRoom
{
    public Torch Torch;
    protected override void Init()
    {
        roomName = "room13";
        linkedRoomNames = new string[] { "room12", "room14", "room15" };
    }
    void Start()
    {
        InitObject();
    }
       private void InitObject()
    {
        if (configJson["Torch"])
        {
            Torch.GetComponent<Torch>().IsBurining=true;
            Torch.LightingOn();
        }else {
            // The listener is only added when the flag starts unset, so a room loaded with its
            // torch already lit never answers the fresco event.
            EventCenter.AddListener(EventType.STARTPLAY_FRESCO, PlayFresco);
        }
        Torch.GetComponent<Torch>().onMoveSave = delegate() {
            OnUpdatePos(roomName,Torch.transform.position);
        };
        Torch.onHeroLight = delegate () {
            configJson["Torch"] = true;
            OnSaveData(roomName);
        };
    }

    private void PlayFresco()
    {
        ProcessFresco();
    }

    protected override void ProcessFresco()
    {
        if (Torch!=null)
        {
            var torch=Torch.GetComponent<Torch>();
            if (torch!=null&&torch.IsBurining)
            {
                base.ProcessFresco();
                EventCenter.Broadcast(EventType.PLAY_FRESCO,frescoProperty);
                EventCenter.RemoveListener(EventType.STARTPLAY_FRESCO, PlayFresco);
            }
        }
    }
}
