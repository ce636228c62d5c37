/*
 * Restores room2's torch on Start from the Torch flag and wires its callbacks. OnHeroLight records
 * the lighting and saves the room, and each move reports the torch's position under room2.
 */
using UnityEngine;

public class Room2 : BaseRoom
{
    public GameObject Torch;
    protected override void Init()
    {
        roomName = "room2";
        linkedRoomNames = new string[] { "room1", "room3" };
    }
    void Start()
    {
        InitObject();
    }

    private void InitObject()
    {
        Torch.GetComponent<Torch>().onHeroLight = OnHeroLight;
        Torch.GetComponent<Torch>().onMoveSave = delegate() {
            OnUpdatePos(roomName,Torch.transform.position);
        };
        if (configJson["Torch"])
        {
            Torch.GetComponent<Torch>().LightingOn();
            Torch.GetComponent<Torch>().IsBurining=true;
        }
    }

    private void OnHeroLight()
    {
        configJson["Torch"] = true;
        OnSaveData(roomName);
    }


}
