/*
 * Restores room4's torch on Start and links it to the fresco event. When the Torch flag is unset
 * the room subscribes to STARTPLAY_FRESCO. On each event it checks that the torch component exists
 * and is burning, and only then runs the base fresco step, broadcasts PLAY_FRESCO with
 * frescoProperty and unsubscribes.
 */
using UnityEngine;

public class Room4 : BaseRoom
{
    public GameObject Torch;
    protected override void Init()
    {
        roomName = "room4";
        linkedRoomNames = new string[] { "room3", "room5","room6","room7" };
    }
    void Start()
    {
        InitObject();
    }

    private void InitObject()
    {
       Torch.GetComponent<Torch>().onHeroLight =OnHeroLight;
       Torch.GetComponent<Torch>().onMoveSave = delegate() {
            OnUpdatePos(roomName,Torch.transform.position);
        };
        if (configJson["Torch"])
        {
            Torch.GetComponent<Torch>().IsBurining=true;
            Torch.GetComponent<Torch>().LightingOn();
        }else {
            EventCenter.AddListener(EventType.STARTPLAY_FRESCO, PlayFresco);
        }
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
            // If the torch is not burning, nothing happens and the listener stays, so a later
            // event can still play the fresco. After a success it is removed, so the fresco plays
            // once.
            if (torch!=null&&torch.IsBurining)
            {
                base.ProcessFresco();
                EventCenter.Broadcast(EventType.PLAY_FRESCO,frescoProperty);
                EventCenter.RemoveListener(EventType.STARTPLAY_FRESCO, PlayFresco);
            }
        }
    }

    private void OnHeroLight()
    {
        configJson["Torch"] = true;
        OnSaveData(roomName);
    }
}
