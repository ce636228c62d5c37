/*
 * Restores room12 on Start from its stored flags. The torch follows the same pattern as the other
 * torch rooms: a set flag makes it burning and lit, lighting it sets the flag and saves, and
 * moving it reports its position. Ten switch, hatchery and monster triples are then restored one
 * after another, each switch taking its numbered Switch flag and each hatchery spawning only when
 * its numbered Ents flag is set.
 */
using UnityEngine;

public class Room12 : BaseRoom
{
    public Torch Torch;
    public GameObject EnergyStone;
    public Box Box1;
    public Box Box2;
    /// <summary>
    /// Fields come in numbered triples, and the number ties each triple to the SwitchN and EntsN
    /// keys read in InitObject, so adding a group needs both the fields and a matching pair of key
    /// lookups.
    /// </summary>
    public EntsSwitch Switch1; //开关
    public EntsHatchery EntsHatchery1;//怪物生产
    public Ents Ents1;//怪物

    public EntsSwitch Switch2; //开关
    public EntsHatchery EntsHatchery2;//怪物生产
    public Ents Ents2;//怪物
    
    public EntsSwitch Switch3; //开关
    public EntsHatchery EntsHatchery3;//怪物生产
    public Ents Ents3;//怪物

    public EntsSwitch Switch4; //开关
    public EntsHatchery EntsHatchery4;//怪物生产
    public Ents Ents4;//怪物

    public EntsSwitch Switch5; //开关
    public EntsHatchery EntsHatchery5;//怪物生产
    public Ents Ents5;//怪物


    public EntsSwitch Switch6; //开关
    public EntsHatchery EntsHatchery6;//怪物生产
    public Ents Ents6;//怪物

    public EntsSwitch Switch7; //开关
    public EntsHatchery EntsHatchery7;//怪物生产
    public Ents Ents7;//怪物
    
    public EntsSwitch Switch8; //开关
    public EntsHatchery EntsHatchery8;//怪物生产
    public Ents Ents8;//怪物

    public EntsSwitch Switch9; //开关
    public EntsHatchery EntsHatchery9;//怪物生产
    public Ents Ents9;//怪物

    public EntsSwitch Switch10; //开关
    public EntsHatchery EntsHatchery10;//怪物生产
    public Ents Ents10;//怪物

    protected override void Init()
    {
        roomName = "room12";
        linkedRoomNames = new string[] { "room10", "room11", "room13" };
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
        }
        Torch.onHeroLight = delegate () {
            configJson["Torch"] = true;
            OnSaveData(roomName);
        };
        EnergyStone.SetActive( configJson["EnergyStone"]);
        // Switch status and spawning are separate reads: a true Switch1 flag does not by itself
        // spawn anything, and only a true Ents1 flag calls Born; the same holds for every numbered
        // group below.
        Switch1.Status = configJson["Switch1"];
        if(configJson["Ents1"]) {
            EntsHatchery1.Born();
        }
        Switch2.Status = configJson["Switch2"];
        if(configJson["Ents2"]) {
            EntsHatchery2.Born();
        }
        Switch3.Status = configJson["Switch3"];
        if(configJson["Ents3"]) {
            EntsHatchery3.Born();
        }
        Switch4.Status = configJson["Switch4"];
        if(configJson["Ents4"]) {
            EntsHatchery4.Born();
        }
        Switch5.Status = configJson["Switch5"];
        if(configJson["Ents5"]) {
            EntsHatchery5.Born();
        }
        Switch6.Status = configJson["Switch6"];
        if(configJson["Ents6"]) {
            EntsHatchery6.Born();
        }

        Switch7.Status = configJson["Switch7"];
        if(configJson["Ents7"]) {
            EntsHatchery7.Born();
        }

        Switch8.Status = configJson["Switch8"];
        if(configJson["Ents8"]) {
            EntsHatchery8.Born();
        }

        Switch9.Status = configJson["Switch9"];
        if(configJson["Ents9"]) {
            EntsHatchery9.Born();
        }

        Switch10.Status = configJson["Switch10"];
        if(configJson["Ents10"]) {
            EntsHatchery10.Born();
        }
    }
}
