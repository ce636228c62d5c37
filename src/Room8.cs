/*
 * Restores room8 on Start from its stored flags. The torch is marked burning and lit when its flag
 * is set and saves the room when the hero lights it. The vines are hidden when their flag is
 * false, and the energy stone shows only while its flag is true. The chest opens when its flag is
 * set, and opening it records that flag; Start performs these steps directly.
 */
using UnityEngine;

public class Room8 : BaseRoom
{
    public Torch Torch;
    public Box Box;
    public Vines Vines;
    public GameObject EnergyStone;
    public Chest Chest;
    protected override void Init()
    {
        roomName = "room8";
        linkedRoomNames = new string[] { "room7", "room9", "room10" };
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
        }
        Torch.onHeroLight = OnHeroLight;
        Vines.onDestroyByHero = OnHeroDestoryVines;
        if (!configJson["Vines"])
        {
            Vines.gameObject.SetActive(false);
        }
        EnergyStone.GetComponent<EnergyStone>().onHeroGetProp = OnHeroGetEnergyStone;
        EnergyStone.SetActive(configJson["EnergyStone"]);

        Chest.onChestOpen=OnChestOpen;
        if(configJson["Chest"]) {
            Chest.Open();
        }
    }
    void Start()
    {
       Torch.GetComponent<Torch>().onMoveSave = delegate() {
            OnUpdatePos(roomName,Torch.transform.position);
        };
        if (configJson["Torch"])
        {
            Torch.GetComponent<Torch>().IsBurining=true;
            Torch.LightingOn();
        }
        // The torch and vines expose their callbacks directly on their typed fields, while the
        // energy stone is a plain GameObject and needs GetComponent to reach its pickup callback.
        Torch.onHeroLight = OnHeroLight;
        Vines.onDestroyByHero = OnHeroDestoryVines;
        if (!configJson["Vines"])
        {
            Vines.gameObject.SetActive(false);
        }
        EnergyStone.GetComponent<EnergyStone>().onHeroGetProp = OnHeroGetEnergyStone;
        EnergyStone.SetActive(configJson["EnergyStone"]);

        // The Chest flag only ever becomes true in this room; nothing here clears it.
        Chest.onChestOpen=OnChestOpen;
        if(configJson["Chest"]) {
            Chest.Open();
        }
    }

    void OnChestOpen() 
    {
        configJson["Chest"]=true;
    }
    private void OnHeroGetEnergyStone() {
        
    }
    private void OnHeroLight()
    {
        configJson["Torch"] = true;
        OnSaveData(roomName);
    }

    private void OnHeroDestoryVines()
    {
        
    }

    private void SaveBoxLocalPosition(Transform tf)
    {
        
    }
}
