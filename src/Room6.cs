/*
 * Restores room6 on Start from its stored flags and wires callbacks for each piece. The torch is
 * lit and marked burning when its flag is set, and hero lighting sets the flag and saves the room.
 * Two vines and five bats stay active unless their flags are false, the energy stone is shown only
 * while its flag is true, and the story is opened while its flag is false. Only the torch and
 * story handlers change flags; the vine, bat and stone handlers are empty.
 */
using UnityEngine;

public class Room6 : BaseRoom
{
    public GameObject Torch;
    public GameObject Vines1;
    public GameObject Vines2;
    public GameObject Bat1;
    public GameObject Bat2;
    public GameObject Bat3;
    public GameObject Bat4;
    public GameObject Bat5;
    public GameObject EnergyStone;
    public Story Story;

    protected override void Init()
    {
        roomName = "room6";
        linkedRoomNames = new string[] { "room4", "room5", "room7", "room8" };
    }
    void Start()
    {
        InitObject();
    }

    private void InitObject()
    {
       if(Torch!=null) { Torch.GetComponent<Torch>().onHeroLight =OnHeroLight;}
       if(Torch!=null) {
        Torch.GetComponent<Torch>().onMoveSave = delegate() {
            OnUpdatePos(roomName,Torch.transform.position);
        };}

        if (configJson["Torch"])
        {
            Torch.GetComponent<Torch>().IsBurining=true;
            Torch.GetComponent<Torch>().LightingOn();
        }
        Vines1.GetComponent<Vines>().onDestroyByHero=OnHeroDestoryVines1;
        if (!configJson["Vines1"])
        {
            Vines1.gameObject.SetActive(false);
        }
        Vines2.GetComponent<Vines>().onDestroyByHero=OnHeroDestoryVines2;
        if (!configJson["Vines2"])
        {
            Vines2.gameObject.SetActive(false);
        }
        // Each bat field holds a parent object whose child named Bat carries the Bat component.
        // Hiding the parent on a false flag therefore also deactivates that child.
        Bat1.transform.Find("Bat").GetComponent<Bat>().onDestory=OnDestoryBat1;
        if (!configJson["Bat1"])
        {
            Bat1.gameObject.SetActive(false);
        }
        Bat2.transform.Find("Bat").GetComponent<Bat>().onDestory=OnDestoryBat2;
        if (!configJson["Bat2"])
        {
            Bat2.gameObject.SetActive(false);
        }
        Bat3.transform.Find("Bat").GetComponent<Bat>().onDestory=OnDestoryBat3;
        if (!configJson["Bat3"])
        {
            Bat3.gameObject.SetActive(false);
        }
         Bat4.transform.Find("Bat").GetComponent<Bat>().onDestory=OnDestoryBat4;
        if (!configJson["Bat4"])
        {
            Bat4.gameObject.SetActive(false);
        }
        Bat5.transform.Find("Bat").GetComponent<Bat>().onDestory=OnDestoryBat5;
        if (!configJson["Bat5"])
        {
            Bat5.gameObject.SetActive(false);
        }
        EnergyStone.GetComponent<EnergyStone>().onHeroGetProp = OnHeroGetEnergyStone;
        EnergyStone.SetActive(configJson["EnergyStone"]);
        Story.onGetStoryThing=onGetStoryThing;
        // Taking the story item sets the Story flag to false, which is the same value that makes
        // this check open the story on a later Start.
        if(!(configJson["Story"])) {
            Story.Open();
        }
    }
    private void onGetStoryThing() {
        configJson["Story"]=false;
    }
    private void OnHeroGetEnergyStone() {
        
    }
    private void OnDestoryBat5()
    {
    }

    private void OnDestoryBat4()
    {
    }

    private void OnDestoryBat3()
    {
    }

    private void OnDestoryBat2()
    {
    }

    private void OnDestoryBat1()
    {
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
