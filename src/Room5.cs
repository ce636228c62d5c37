/*
 * Restores room5 on Start. A set Torch flag lights the torch, a false Vines1 flag hides the first
 * vines, and a set Chest flag opens the chest. Hero lighting sets the Torch flag and saves the
 * room, opening the chest sets its flag, and the vine-destroy handler does nothing.
 */
using UnityEngine;

public class Room5 : BaseRoom
{
    public GameObject Torch;
    public GameObject Vines1;
    public GameObject Vines2;

    public Chest Chest;
    protected override void Init()
    {
        roomName = "room5";
        linkedRoomNames = new string[] { "room3", "room4","room6","room7" };
    }
    void Start()
    {
        InitObject();
    }

    private void InitObject()
    {
       Torch.GetComponent<Torch>().onHeroLight =OnHeroLight;
       Torch.GetComponent<Torch>().onMoveSave = delegate()
       {
            OnUpdatePos(roomName,Torch.transform.position);
        };
        if (configJson["Torch"])
        {
            Torch.GetComponent<Torch>().LightingOn();
        }
        Vines1.GetComponent<Vines>().onDestroyByHero=OnHeroDestoryVines1;
        if (!configJson["Vines1"])
        {
            Vines1.SetActive(false);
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

    private void OnHeroDestoryVines2()
    {
    }

    private void OnHeroDestoryVines1()
    {
    }

    private void OnHeroLight()
    {
        configJson["Torch"] = true;
        OnSaveData(roomName);
    }
}
