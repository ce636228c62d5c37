/*
 * Restores room9's torch on Start and hooks it to the fresco event. An unset Torch flag makes the
 * room subscribe to STARTPLAY_FRESCO, and the handler plays the fresco only once the torch is
 * burning.
 */
using UnityEngine;

public class Room9 : BaseRoom
{
    public Torch Torch;
    protected override void Init()
    {
        roomName = "room9";
        linkedRoomNames = new string[] { "room8", "room10" };
    }
    void Start()
    {
        InitObject();
    }
    private void InitObject()
    {
        Torch.GetComponent<Torch>().onMoveSave = delegate() {
            OnUpdatePos(roomName,Torch.transform.position);
        };
        if (configJson["Torch"])
        {
            Torch.GetComponent<Torch>().IsBurining=true;
            Torch.LightingOn();
        }else {
            EventCenter.AddListener(EventType.STARTPLAY_FRESCO, PlayFresco);
        }
        Torch.onHeroLight = OnHeroLight;
    }

    private void OnHeroLight()
    {
        configJson["Torch"] = true;
        OnSaveData(roomName);
    }

    private void PlayFresco()
    {
        ProcessFresco();
    }

    /// <summary>
    /// On success the base step runs before PLAY_FRESCO is broadcast with frescoProperty. The
    /// listener is then removed, so the fresco plays at most once per subscription.
    /// </summary>
    protected override void ProcessFresco()
    {
        if (Torch!=null)
        {
            Torch torch=Torch.GetComponent<Torch>();
            if (torch!=null&&torch.IsBurining)
            {
                base.ProcessFresco();
                EventCenter.Broadcast(EventType.PLAY_FRESCO,frescoProperty);
                EventCenter.RemoveListener(EventType.STARTPLAY_FRESCO, PlayFresco);
            }
        }
    }
}
