using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program afresh: a new data folder, the example's build list and
/// Resources, and the game's static state as at launch. A script exception fails the test.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
        ((Dictionary<EventType, Delegate>)typeof(EventCenter).GetField("eventTable", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        GameMainData._gameStartType = GameType.StartNewGame;
        GameMainData.curReadedArchiveName = string.Empty;
        GameMainData.isGetNecklace = GameMainData.needShowThing = GameMainData.areadyShowedFirstBubble = GameMainData.heroDead = false;
        GameMainData.curLightedTorchCount = 0;
        GameMainData.curLightIndexs = string.Empty;
        GameMainData.roomLightState = -1;
        GameMainData.lastSavedLightRadius = 0;
        RoomConfig.ClearMyDict();
        ArchiveManager.ClearAllList();
        Scenes.Setup();
    }

    public void Dispose()
    {
        List<Exception> errors = new List<Exception>(Host.Errors);
        Host.Reset();
        if (Directory.Exists(dataDir)) Directory.Delete(dataDir, true);
        Assert.Empty(errors);
    }

    /// <summary>Loads a scene of the build list and runs its first frame.</summary>
    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Host.Step();
        Host.Step();
    }

    /// <summary>The title once its logo has faded in, and a tap on one of its buttons.</summary>
    protected static void TapOnTitle(string button)
    {
        Load("Start");
        Host.Run(1.2f);
        Host.Tap(GameObject.Find(button));
    }

    /// <summary>A new game past its walk-in: the hero holds the fire and the controls are on. The
    /// title scene comes first, as it brings the AudioManager that is kept across scene loads.</summary>
    protected static Hero NewGame()
    {
        Load("Start");
        Load("Main");
        RunUntil(() => Hero.Instance.CanMove, 10);
        return Hero.Instance;
    }

    protected static void RunUntil(Func<bool> done, float seconds)
    {
        for (int frame = 0; frame < seconds * 60 && !done(); frame++) Host.Step();
        Assert.True(done(), "not reached in " + seconds + " s");
    }

    protected static T Find<T>(string path) => GameObject.Find(path).GetComponent<T>();

    protected static string State => AnimFSM.Instance.currentState.GetType().Name;
    protected static Collider2D Body => Hero.Instance.GetComponent<Collider2D>();
    protected static HeroCtrlPanel Ctrl => Find<HeroCtrlPanel>("Canvas/HeroCtrlPanel");
    protected static GameObject Btn(string name) => GameObject.Find("Canvas/HeroCtrlPanel/" + name);
    protected static int Plays(string clip) => Host.Played.Count(p => p.clip != null && p.clip.name == clip);

    /// <summary>Thorns as a room holds them: a "Damage" trigger.</summary>
    protected static Collider2D Thorns()
    {
        GameObject thorns = Scenes.Node("Thorns", null, typeof(BoxCollider2D), typeof(Thorns));
        thorns.tag = "Damage";
        thorns.GetComponent<Collider2D>().isTrigger = true;
        return thorns.GetComponent<Collider2D>();
    }

    protected static BaseRoom Room(string name)
    {
        RoomManager.Instance.LoadRoom(name);
        Host.Step();
        return GameObject.Find("[RoomManager]/" + name + "(Clone)").GetComponent<BaseRoom>();
    }
}
