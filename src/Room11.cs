/*
 * Restores room11 on Start. The torch is marked burning and lit when its flag is set, lighting it
 * sets the flag and saves the room, and moving it reports its position under this room's name. The
 * energy stone, the switch state and the hatchery spawn each follow their own flag.
 */
using UnityEngine;

public class Room11 : BaseRoom
{
    public Torch Torch;
    public GameObject EnergyStone;
    public EntsSwitch Switch; //开关
    public EntsHatchery EntsHatchery;//怪物生产
    public Ents Ents;
    protected override void Init()
    {
        roomName = "room11";
        linkedRoomNames = new string[] { "room10", "room12", "room13" };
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
            Torch.LightingOn();
             Torch.GetComponent<Torch>().IsBurining=true;
        }
        Torch.onHeroLight = delegate () {
            configJson["Torch"] = true;
            OnSaveData(roomName);
        };
        EnergyStone.SetActive( configJson["EnergyStone"]);
        Switch.Status = configJson["Switch"];
        if(configJson["Ents"]) {
            EntsHatchery.Born();
        }
    }

}
