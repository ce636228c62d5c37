/*
 * Drives the game through the StandIn Host and then checks what the game exposes: shader values on
 * the dark material, timer callbacks, GUI labels and a listener log. The Host calls used are
 * saving and loading scenes, touching colliders, tapping buttons, and advancing simulated time
 * with Run, Step and RunUntil. The tests share static game state: the GameDataManager save,
 * GameMainData flags, Time.timeScale and EventCenter listeners. So each test sets what it relies
 * on before acting, and the event test removes its own listeners at the end.
 */
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Light and dark, timers, the FPS label, and the event center the game runs on.</summary>
public class EffectTests : GameTest
{
    [Fact]
    public void DarkEffectDarkensLightsTorchesGrowsWithEnergyAndDropsUnloadedRooms()
    {
        // The save must be written before Load("Main"), because ContinueGame starts the scene from
        // the saved room and light state.
        GameDataManager saves = GameDataManager.Instance; // a save in room2, in the dark
        saves.gameData.SaveRoomName = "room2";
        saves.gameData.roomLightState = 2;
        saves.gameData.areadyShowedFirstBubble = true;
        saves.Save();
        GameMainData._gameStartType = GameType.ContinueGame;
        Load("Main");
        Material dark = Find<SpriteRenderer>("DarkEffect").material;
        // Light state 2 is expected to give a darkness of 0.847 and a hero light radius of 100
        // before any energy is collected.
        Assert.Equal(0.847f, dark.GetFloat("_Darkness"), 3);
        Assert.Equal(100, dark.GetVector("_HeroLight").z);

        Hero hero = Hero.Instance;
        Transform torch = GameObject.Find("[RoomManager]/room2(Clone)/Torch").transform;
        // The hero has to be touching the torch when F is tapped. The test then waits up to 2 s
        // for the shader to list one lit item.
        Host.Touch(hero.GetComponent<Collider2D>(), torch.GetComponent<Collider2D>());
        Host.Tap(GameObject.Find("Canvas/HeroCtrlPanel/FBtn"));
        RunUntil(() => dark.GetFloat("_ItemCount") == 1, 2);
        Host.Run(5); // radius 150 over 10 s
        // The run totals a little over 5 of the 10 growth seconds, so the radius should be near
        // 75; the range allows for the frames taken by RunUntil.
        Assert.InRange(dark.GetVector("_Item0").z, 70, 80);
        // This takes the total past the 10 s mark. The radius should now hold at its full 150, and
        // x and y should match the torch's world position.
        Host.Run(5.5f);
        Vector4 item = dark.GetVector("_Item0");
        Assert.Equal((torch.position.x, torch.position.y, 150f), (item.x, item.y, item.z));

        Transform stone = Room("room1").transform.Find("EnergyStone");
        // The stone is collected through the hero's CollectManager collider, not his body. Half a
        // second later the hero light radius is expected to have risen from 100 to 120.
        Host.Touch(GameObject.Find("Hero/CollectManager").GetComponent<Collider2D>(), stone.GetComponent<Collider2D>());
        Host.Run(0.5f);
        Vector4 light = dark.GetVector("_HeroLight");
        Assert.Equal((hero.transform.position.x, hero.transform.position.y, 120f), (light.x, light.y, light.z));

        RoomManager.Instance.UnLoadRoom("room2");
        // One Step after unloading room2 is enough for its torch to leave the shader's item list.
        Host.Step();
        Assert.Equal(0, dark.GetFloat("_ItemCount"));
    }

    [Fact]
    public void TimerCallsItsActionOnceAfterTheGivenGameSeconds()
    {
        var calls = new List<string>();
        // The inner timer is started inside the first callback, so it counts from when "first"
        // fires, about 1 game second in.
        TimeManager.Instance.StartTimer(1, () =>
        {
            calls.Add("first");
            TimeManager.Instance.StartTimer(0.5f, () => calls.Add("second"));
        });
        Host.Run(0.9f);
        Time.timeScale = 0; // paused: game time stands still
        // With timeScale 0, this whole second adds no game time. So only 0.9 game seconds have
        // passed here, and the 1 s timer is still waiting.
        Host.Run(1);
        Assert.Empty(calls);
        Time.timeScale = 1;
        // 0.9 + 0.2 = 1.1 game seconds, which is past the first timer's 1 s but short of the
        // second's 1.5 s.
        Host.Run(0.2f);
        Assert.Equal(new[] { "first" }, calls);
        Host.Run(2);
        Assert.Equal(new[] { "first", "second" }, calls);
    }

    [Fact]
    public void FpsLabelShowsTheRateMeasuredOverTwoSeconds()
    {
        Scenes.Node("FPS", null, typeof(ShowFPS_OnGUI));
        Host.Run(1);
        // No two-second window has finished after 1 s, so the label still shows its initial 0.0.
        Assert.Equal(new[] { "FPS: 0.0" }, Host.GuiLabels);
        Host.Run(1.5f);
        // At 2.5 s the first window has closed. The 60 expected here shows that Host.Run advances
        // 60 frames a second.
        Assert.Equal(new[] { "FPS: 60.0" }, Host.GuiLabels);
        // 135 × 1/30 s = 4.5 s, which leaves room for one complete two-second window made only of
        // 30-a-second frames.
        for (int i = 0; i < 135; i++) Host.Step(1f / 30); // a whole window at 30 frames a second
        Assert.Equal(new[] { "FPS: 30.0" }, Host.GuiLabels);
    }

    [Fact]
    public void EventCenterKeepsListenersOnceAndBroadcastsToThoseThere()
    {
        const EventType E = EventType.AUDIO_AUTODOOR_STOP; // no script of the game listens to it
        var log = new List<string>();
        Callback a = () => log.Add("a"), c = () => log.Add("c");
        Callback b = () =>
        {
            log.Add("b");
            EventCenter.RemoveListener(E, a);
            EventCenter.AddListener(E, c);
        };
        EventCenter.RemoveListener(E, a); // absent: nothing
        EventCenter.Broadcast(E);         // nobody: nothing
        // A broadcast that carries an argument is made too; the test only needs it to finish
        // without throwing.
        EventCenter.Broadcast(EventType.FADE_SOUND_ONLOAD, true);
        EventCenter.AddListener(E, b);
        EventCenter.AddListener(E, a);
        EventCenter.AddListener(E, a);    // twice: runs once
        Load("Main");
        Load("Start");                    // listeners outlive scene loads

        EventCenter.Broadcast(E);         // a removed and c added during it: this one still runs a, not c
        Assert.Equal(new[] { "b", "a" }, log);
        log.Clear();
        EventCenter.Broadcast(E);
        // The second broadcast sees the changes made during the first one: a is gone, c is there,
        // and b still runs first.
        Assert.Equal(new[] { "b", "c" }, log);
        EventCenter.RemoveListener(E, b);
        EventCenter.RemoveListener(E, c);
        log.Clear();
        EventCenter.Broadcast(E);
        Assert.Empty(log);
    }
}
