/*
 * Restores room10 from its stored boolean flags on Start and wires callbacks that update them. The
 * torch is lit when its flag is set and saves the room when the hero lights it; the vines hide
 * once their flag is false; the switch takes its saved state; the hatchery spawns when Ents1 is
 * set; and the story opens while its flag is false, a flag its item callback clears.
 */
using UnityEngine;

public class Room10 : BaseRoom
{
    public Torch Torch;
    public Vines Vines;
    public Box Box1;
    public Box Box2;
    public EntsSwitch Switch1; //开关
    public EntsHatchery EntsHatchery1;//怪物生产
    public Ents Ents1;//怪物
    public Story Story;
    protected override void Init()
    {
        roomName = "room10";
        linkedRoomNames = new string[] { "room8", "room9", "room11", "room12" };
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
        if(!(configJson["Vines"])) {
            Vines.gameObject.SetActive(false);
        }
       
        Switch1.Status = configJson["Switch1"];

        if(configJson["Ents1"]) {
            EntsHatchery1.Born();
        }
        Story.onGetStoryThing=onGetStoryThing;
        if(!(configJson["Story"])) {
            Story.Open();
        }
    }
 
    private void onGetStoryThing() {
        configJson["Story"]=false;
    }
}
