/*
 * Restores room3 on Start, where the torch, energy stone, story and chest each follow their own
 * stored flag. Lighting the torch sets its flag and saves the room, and opening the chest sets the
 * Chest flag. Taking the story item clears the Story flag, which makes later Starts open the
 * story. The stone's pickup handler does nothing.
 */
using UnityEngine;

public class Room3 : BaseRoom
{
    public GameObject Torch;
    public GameObject EnergyStone;
    public Story Story;
    public Chest Chest;
    protected override void Init()
    {
        roomName = "room3";
        linkedRoomNames = new string[] { "room2", "room4","room5" };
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
       Torch.GetComponent<Torch>().onHeroLight = OnHeroLight;
        if (configJson["Torch"])
        {
            Torch.GetComponent<Torch>().IsBurining=true;
            Torch.GetComponent<Torch>().LightingOn();
        }
        EnergyStone.GetComponent<EnergyStone>().onHeroGetProp=OnHeroGetEnergyStone;
        EnergyStone.SetActive(configJson["EnergyStone"]);

        Story.onGetStoryThing=onGetStoryThing;
        if(!(configJson["Story"])) {
            Story.Open();
        }

        Chest.onChestOpen=OnChestOpen;
        if(configJson["Chest"]) {
            Chest.Open();
        }
    }

    void OnChestOpen() 
    {
        configJson["Chest"]=true;
    }

    private void onGetStoryThing() {
        configJson["Story"]=false;
    }

    private void OnHeroGetEnergyStone() {
        
    }
    /// <summary>
    /// Lighting the torch is the only change in this room that also saves at once; the chest and
    /// story handlers only change their flags.
    /// </summary>
    private void OnHeroLight()
    {
        configJson["Torch"] = true;
        OnSaveData(roomName);
    }
}
