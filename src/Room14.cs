/*
 * Opens the story on Start when the Story flag is false; taking the story item sets that flag
 * false, so later Starts open it too.
 */
using UnityEngine;

public class Room14 : BaseRoom
{
    public Story Story;
    protected override void Init()
    {
        roomName = "room14";
        linkedRoomNames = new string[] { "room13", "room15" };
    }
    void Start()
    {
        InitObject();
    }
    private void InitObject()
    {
        Story.onGetStoryThing = onGetStoryThing;
        if(!(configJson["Story"])) {
            Story.Open();
        }
    }
    private void onGetStoryThing()
    {
        configJson["Story"] = false;
    }

}
