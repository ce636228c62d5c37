/*
 * Opens room17's chest on Start when its flag is set and records an open by setting that flag. The
 * energy stone is shown only while its own flag is true.
 */
using UnityEngine;

public class Room17 : BaseRoom
{
    public Chest chest;
    public EnergyStone energyStone;
    protected override void Init()
    {
        roomName = "room17";
        linkedRoomNames = new string[] { "room13", "room14", "room15", "room16", "room18" };
    }
    void Start()
    {
        InitObject();
    }
    private void InitObject()
    {
        chest.onChestOpen=OnChestOpen;
        if(configJson["Chest"]) {
            chest.Open();
        }        
        energyStone.gameObject.SetActive(configJson["EnergyStone"]);
    }

    void OnChestOpen() 
    {
        configJson["Chest"]=true;
    }
}
