/*
 * Restores room7 on Start from its stored flags. The switch takes its saved state, the hatchery
 * spawns when the Ents flag is set, and the story is opened while its flag is false. Callbacks are
 * attached to the switch, the monster and the story, and only the story one changes a flag,
 * setting Story to false.
 */
using UnityEngine;

public class Room7 : BaseRoom
{
    public Box Box;
    public EntsSwitch Switch; //开关
    public EntsHatchery EntsHatchery;//怪物生产
    public Ents Ents;//怪物
    public Story Story;

    protected override void Init()
    {
        roomName = "room7";
        linkedRoomNames = new string[] { "room5", "room6", "room8", "room9" };
    }
    void InitObject(){
        Switch.Status = configJson["Switch"];
        Switch.onSwitchChange = OnSwitchChange;
        if(configJson["Ents"]) {
            EntsHatchery.Born();
        }
        Ents.onStatusChange = onEntsStatusChange;
        Story.onGetStoryThing=onGetStoryThing;
        if(!(configJson["Story"])) {
            Story.Open();
        }
    }

    void Start()
    {
        Switch.Status = configJson["Switch"];
        Switch.onSwitchChange = OnSwitchChange;
        if(configJson["Ents"]) {
            EntsHatchery.Born();
        }
        Ents.onStatusChange = onEntsStatusChange;
        Story.onGetStoryThing=onGetStoryThing;
        if(!(configJson["Story"])) {
            Story.Open();
        }
    }

    private void onGetStoryThing() {
        configJson["Story"]=false;
    }

    private void onEntsStatusChange(bool value)
    {

    }

    private void OnSwitchChange(bool value)
    {
        
    }

    private void SaveBoxLocalPosition(Transform tf)
    {
    }
}
