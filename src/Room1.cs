/*
 * Sets up room1 on Start. It writes true into the Vines1 and EnergyStone flags and then shows the
 * energy stone from its flag. It also hooks the stone-pickup and vine-destroy callbacks to
 * handlers that do nothing.
 */
using UnityEngine;

public class Room1 : BaseRoom
{
    public GameObject EnergyStone;
    public GameObject Vines1;
    protected override void Init()
    {
        roomName = "room1";
        linkedRoomNames = new string[] { "room2", "room3" };
    }

    void Start() {
        InitObject();
    }

    private void InitObject() {
        configJson["Vines1"] = true;
        configJson["EnergyStone"] = true;
        EnergyStone.GetComponent<EnergyStone>().onHeroGetProp = OnHeroGetEnergyStone;
        EnergyStone.SetActive(configJson["EnergyStone"]);
        Vines1.GetComponent<VinesBlock>().onDestroyByHero = OnHeroDestoryVines;
    }

    private void OnHeroDestoryVines() {
    }

    private void OnHeroGetEnergyStone() {
        
    }
}
