/*
 * Exercises the world's interactive pieces through a test host: vines burned by the hero's attack,
 * switch-driven doors and elevators, moving platforms, a gem-locked stone door, hidden passages,
 * thorns, bats, ents and room loading. Small helpers build objects as a scene would. Thing gives
 * each object a box collider that Col can find, Build runs construction inside Host.Build, and
 * Swing plays an attack up to the touch. Tests then touch or untouch colliders, advance time and
 * check positions, animation names, played sounds, hit points and the hero's CanMove flag.
 */
using System;
using System.Linq;
using DragonBones;
using StandIn;
using UnityEngine;
using Xunit;

public class WorldTests : GameTest
{
    /// <summary>
    /// Two overloads let both components and game objects be passed.
    /// </summary>
    static Collider2D Col(Component c) => c.GetComponent<Collider2D>();
    static Collider2D Col(GameObject g) => g.GetComponent<Collider2D>();
    /// <summary>
    /// Gives the name of the animation the DragonBones armature played last, used to check states
    /// such as move, attack or dead.
    /// </summary>
    static string Clip(Component c) => c.GetComponent<UnityArmatureComponent>().animation.lastAnimationName;

    /// <summary>The hero swings (A button); when the attack area comes out it touches the target.</summary>
    static void Swing(Collider2D target)
    {
        // Waiting for Idle first keeps the tap from landing while a previous attack or hurt state
        // is still running.
        RunUntil(() => State == "Idle", 2);
        Host.Tap(Btn("ABtn"));
        RunUntil(() => Hero.Instance.attackArea.activeSelf, 1);
        Host.Touch(Col(Hero.Instance.attackArea), target);
    }

    /// <summary>Builds objects as a scene file holds them: fields first, then Awake.</summary>
    static T Build<T>(Func<T> build)
    {
        // built is assigned inside the callback, so it stays default only if Host.Build never
        // calls it.
        T built = default;
        Host.Build(() => built = build());
        return built;
    }

    /// <summary>A plain object with a box collider (a trigger or a solid) and the given scripts.</summary>
    static GameObject Thing(string name, Vector3 at, bool trigger, params Type[] types)
    {
        // BoxCollider2D is put first so it is present for Col and for setting isTrigger, whatever
        // scripts follow.
        GameObject go = Scenes.Node(name, null, types.Prepend(typeof(BoxCollider2D)).ToArray());
        go.transform.position = at;
        go.GetComponent<Collider2D>().isTrigger = trigger;
        return go;
    }

    [Fact]
    public void AttackBurnsVinesAndRoom1sBlock()
    {
        NewGame();
        var block = Find<VinesBlock>("room1(Clone)/Vines/Vines1");
        Swing(Col(block));
        Assert.True(Plays("vinesBurn") > 0);
        Assert.True(GameMainData.areadyShowedFirstBubble);
        RunUntil(() => block.myFireParticle.gameObject.activeSelf, 1);
        Assert.True(block);
        RunUntil(() => !block, 1);

        var vines = ((Room5)Room("room5")).Vines1.GetComponent<Vines>();
        Swing(Col(vines));
        RunUntil(() => vines.myFireParticle.gameObject.activeSelf, 1);
        RunUntil(() => !vines, 1);
        Assert.Equal(2, Plays("vinesBurn"));
    }

    static (Door, DoorSwitch, DoorSwitch) BuildDoor() => Build(() =>
    {
        var d = Scenes.Node("Door", null, typeof(Door)).GetComponent<Door>();
        d.transform.position = new Vector3(10, 0, 0);
        // Fields such as duration are set by name through Scenes.Set rather than assigned
        // directly.
        Scenes.Set(d, "duration", 1f);
        d.cameraMovePos = new Vector3(10, 2, -10);
        // Each camera phase (move, end wait, back) takes 0.5 seconds, so a pan lasts about 1.5
        // seconds before the hero can move again.
        d.cameraMoveTime = d.cameraEndWaitTime = d.cameraEndBackTime = 0.5f;
        DoorSwitch Switch(DoorState s)
        {
            // Both switches are triggers at the origin, one per DoorState, and both point at the
            // same door.
            var sw = Thing("Switch" + s, Vector3.zero, true, typeof(SpriteRenderer), typeof(DoorSwitch)).GetComponent<DoorSwitch>();
            sw.doorState = s;
            sw.door = d;
            return sw;
        }
        return (d, Switch(DoorState.open), Switch(DoorState.close));
    });

    [Fact]
    public void SwitchesOpenAndCloseADoorWithACameraPan()
    {
        Hero hero = NewGame();
        Transform camera = Camera.main.transform;
        var (door, open, close) = BuildDoor();
        Vector3 before = camera.position;

        // Touching the open switch plays the door sound, stops the hero moving and attacking, and
        // hides the right button until the pan is over.
        Host.Touch(Body, Col(open));
        Assert.True(Plays("door") > 0);
        Assert.False(hero.CanMove || hero.CanAttack);
        Assert.False(Btn("RightBtn"));
        RunUntil(() => camera.position == door.cameraMovePos, 1);
        RunUntil(() => hero.CanMove, 2);
        Assert.True(Btn("RightBtn"));
        // After the pan the camera is back within 0.2 of where it started, and the opened door has
        // moved from y 0 to y 3 and is inactive.
        Assert.True(Vector3.Distance(before, camera.position) < 0.2f);
        Assert.False(door.gameObject.activeSelf);
        Assert.Equal(3, door.transform.position.y, 3);

        // A solid object tagged Box also works a switch: closing shows the door again, plays the
        // sound a second time and holds the hero until the door is back at y 0.
        GameObject box = Thing("Box", Vector3.zero, false);
        box.tag = "Box";
        Host.Touch(Col(box), Col(close));
        Assert.True(door.gameObject.activeSelf);
        Assert.Equal(2, Plays("door"));
        Assert.False(hero.CanMove);
        RunUntil(() => door.transform.position.y == 0 && hero.CanMove, 3);
        Assert.False(door.IsOpen);
    }

    /// <summary>An elevator at y 0 going down depth in seconds, and its switch.</summary>
    static (Elevator, ElevatorSwitch) BuildLift(float depth, float seconds) => Build(() =>
    {
        // The elevator starts at the origin, and its end point lies depth below it.
        var e = Thing("Elevator", Vector3.zero, false, typeof(Elevator)).GetComponent<Elevator>();
        e.StartPoint = Scenes.Node("Top", null).transform;
        e.EndPoint = Scenes.Node("Bottom", null).transform;
        e.EndPoint.position = new Vector3(0, -depth, 0);
        e.foregroundWheel = Scenes.Node("Wheel1", e.transform, typeof(Animator)).GetComponent<Animator>();
        e.backgroundWheel = Scenes.Node("Wheel2", e.transform, typeof(Animator)).GetComponent<Animator>();
        Scenes.Set(e, "duration", seconds);
        var s = Thing("LiftSwitch", Vector3.zero, true, typeof(SpriteRenderer), typeof(ElevatorSwitch)).GetComponent<ElevatorSwitch>();
        s.elevator = e;
        return (e, s);
    });

    [Fact]
    public void ElevatorGoesDownWhileThePlayerOrABoxIsOnItsSwitch()
    {
        NewGame();
        var (lift, sw) = BuildLift(3, 1);
        GameObject box = Thing("Box", Vector3.zero, false);
        box.tag = "Box";

        // Standing on the switch starts the sound and sets the front wheel to speed 1. With depth
        // 3 in 1 second the lift reaches y -3 within 1.2 seconds, and then the back wheel and the
        // sound stop.
        Host.Touch(Body, Col(sw));
        Assert.True(Plays("elevator") > 0);
        Assert.Equal(1, lift.foregroundWheel.speed);
        RunUntil(() => lift.transform.position.y == -3, 1.2f);
        Host.Step();
        Assert.Equal(0, lift.backgroundWheel.speed);
        Assert.False(Host.Played.Last(p => p.clip.name == "elevator").source.isPlaying);

        // The box lands on the switch before the body leaves, so the switch is never empty and the
        // lift stays at -3. Once both are gone the wheels play back (isPlayBack) and it rises to
        // 0.
        Host.Touch(Col(box), Col(sw));
        Host.Untouch(Body, Col(sw));
        Host.Run(0.5f);
        Assert.Equal(-3, lift.transform.position.y);
        Host.Untouch(Col(box), Col(sw));
        Assert.True(lift.foregroundWheel.GetBool("isPlayBack"));
        RunUntil(() => lift.transform.position.y == 0, 1.2f);
    }

    [Fact]
    public void PlatformLoopsThroughItsPointsCarryingAHeroWhoStandsStill()
    {
        Hero hero = NewGame();
        var platform = Build(() =>
        {
            // The platform starts under the hero and loops between a point 2 above and its start,
            // each leg taking 0.5 seconds of moving plus 0.2 seconds of waiting.
            var m = Thing("Platform", hero.transform.position, false, typeof(MoveOneByOne)).GetComponent<MoveOneByOne>();
            Vector3 p = hero.transform.position;
            m.myMovePos = new[]
            {
                new CameraMovePros { point = p + Vector3.up * 2, moveTime = 0.5f, moveWaitTime = 0.2f },
                new CameraMovePros { point = p, moveTime = 0.5f, moveWaitTime = 0.2f },
            };
            return m;
        });
        Host.Touch(Body, Col(platform));
        // Touching the platform makes it the hero's parent, so the hero rides up to y 2 with it.
        Assert.Equal(platform.transform, hero.transform.parent);
        RunUntil(() => platform.transform.position.y == 2, 1);
        Assert.Equal(2, hero.transform.position.y, 3);
        RunUntil(() => platform.transform.position.y == 0, 1.5f);
        RunUntil(() => platform.transform.position.y == 2, 1.5f);

        // Holding a direction unparents the hero so it walks freely. Releasing it reparents the
        // hero while still touching, and leaving the collider unparents again.
        Host.Hold(Btn("RightBtn"));
        Host.Run(0.1f);
        Assert.Null(hero.transform.parent);
        Host.Release(Btn("RightBtn"));
        Host.Run(0.1f);
        Assert.Equal(platform.transform, hero.transform.parent);
        Host.Untouch(Body, Col(platform));
        Assert.Null(hero.transform.parent);
    }

    [Fact]
    public void YellowGemDoorOpensOnlyWithTheThreeYellowGems()
    {
        Hero hero = NewGame();
        Room("room16");
        var door = GameObject.Find("room16(Clone)/StoneDoor").GetComponent<StoneDoor>();
        Transform light = door.transform.Find("Light");
        var tip = Find<HeroCtrlPanel>("Canvas/HeroCtrlPanel").tipText;
        // Gems 1, 2 and 4 are owned but not 3, so the door refuses: the tip shows its text, the
        // light stays off and the tip hides once the hero leaves.
        foreach (var gem in new[] { ThingManager.重要物品.宝石1, ThingManager.重要物品.宝石2, ThingManager.重要物品.宝石4 })
            ArchiveManager.SetThing(ThingManager.MySaveType.重要物品, (int)gem);

        Host.Touch(Body, Col(door));
        Assert.True(tip.gameObject.activeSelf);
        Assert.Equal("宝石碎片不足！", tip.text);
        Assert.False(light.gameObject.activeSelf);
        Host.Untouch(Body, Col(door));
        Host.Step();
        Assert.False(tip.gameObject.activeSelf);

        // With 宝石3 added the door opens at once: collider off, light on and config StoneDoor true.
        // The hero is held for between 3.3 and 3.7 seconds.
        ArchiveManager.SetThing(ThingManager.MySaveType.重要物品, (int)ThingManager.重要物品.宝石3);
        Host.Touch(Body, Col(door));
        Assert.False(Col(door).enabled);
        Assert.True(light.gameObject.activeSelf);
        Assert.False(hero.CanMove);
        Assert.True((bool)RoomConfig.GetConfig("room16")["StoneDoor"]);
        Host.Run(3.3f);
        Assert.False(hero.CanMove);
        RunUntil(() => hero.CanMove, 0.4f);
    }

    [Fact]
    public void HiddenPassagewayFadesOutWhileTheHeroIsInside()
    {
        NewGame();
        // The material alpha reaches 0 within 1.1 seconds of entering and 1 within 1.1 seconds of
        // leaving.
        var passage = Build(() => Thing("Passage", Vector3.zero, true, typeof(SpriteRenderer), typeof(HiddenPassageway)));
        Material material = passage.GetComponent<SpriteRenderer>().material;
        Host.Touch(Body, Col(passage));
        Host.Run(1.1f);
        Assert.Equal(0, material.color.a);
        Host.Untouch(Body, Col(passage));
        Host.Run(1.1f);
        Assert.Equal(1, material.color.a);
    }

    [Fact]
    public void ThornsHurtOnEntryAndEveryIntervalUntilLeftButNotWhileAttacking()
    {
        Hero hero = NewGame();
        var thorns = Build(() =>
        {
            var t = Thing("Thorns", Vector3.zero, true, typeof(Thorns)).GetComponent<Thorns>();
            t.tag = "Damage";
            // With damage 10 and interval 1, entry takes the hero from 100 to 90, and staying 1.05
            // seconds takes it to 80. Nothing happens outside, and re-entry hits again at once for
            // 70.
            Scenes.Set(t, "damage", 10f);
            Scenes.Set(t, "interval", 1f);
            return t;
        });
        Host.Touch(Body, Col(thorns));
        Assert.Equal(90, hero.Hp);
        Host.Run(1.05f);
        Assert.Equal(80, hero.Hp);
        Host.Untouch(Body, Col(thorns));
        Host.Run(2);
        Assert.Equal(80, hero.Hp);
        Host.Touch(Body, Col(thorns));
        Assert.Equal(70, hero.Hp);
        Host.Untouch(Body, Col(thorns));

        // In the Attack state, touching thorns does no harm over 0.3 seconds.
        RunUntil(() => State == "Idle", 1);
        Host.Tap(Btn("ABtn"));
        Host.Step();
        Assert.Equal("Attack", State);
        Host.Touch(Body, Col(thorns));
        Host.Run(0.3f);
        Assert.Equal(70, hero.Hp);
    }

    [Fact]
    public void HeroWakesABatThatDivesDiesToAHitAndHurtsOnTouch()
    {
        Hero hero = NewGame();
        var room = (Room6)Room("room6");
        // Room6 is moved so its bats hang 3 above the hero; touching Bat1's trigger wakes only the
        // first bat, which dives to within 1 of the hero.
        room.transform.position = hero.transform.position + Vector3.up * 3;
        Bat bat = room.Bat1.GetComponentInChildren<Bat>(), other = room.Bat2.GetComponentInChildren<Bat>();

        Host.Touch(Body, Col(room.Bat1.transform.Find("BatTrigger")));
        Assert.True(bat.enabled);
        Assert.Equal("move", Clip(bat));
        RunUntil(() => bat.transform.position.y - hero.transform.position.y < 1, 2);
        Assert.True(Plays("batWakeUp") > 0);
        Swing(Col(bat));
        Host.Touch(Body, Col(bat));     // dies touching the hero
        Assert.True(hero.hitPar.gameObject.activeSelf);
        Assert.Equal("dead", Clip(bat));
        RunUntil(() => !room.Bat1, 1);
        Assert.True(Plays("batDead") > 0);
        // The second bat stays disabled until its own trigger is touched.
        Assert.False(other.enabled);

        Host.Touch(Body, Col(room.Bat2.transform.Find("BatTrigger")));
        // One swing leaves this bat at 50 hit points. Its touch then takes the hero from 100 to 50
        // and into Hurt, and the bat is gone within 25 seconds.
        Swing(Col(other));
        RunUntil(() => State == "Idle", 1);
        Assert.Equal(50, other.Hp);
        Host.Touch(Body, Col(other));
        Assert.Equal(50, hero.Hp);
        Assert.Equal("Hurt", State);
        RunUntil(() => !room.Bat2, 25);
    }

    [Fact]
    public void SwitchHatchesEntsThatBurnToAHitOrPatrolChaseAndHitTheHero()
    {
        Hero hero = NewGame();
        var nest = (Room11)Room("room11");
        // The switch status turns true and ents hatch. Once they move, one swing kills them with
        // the dead animation and particles, and the hatchery is gone within 1.5 seconds.
        Host.Touch(Body, Col(nest.Switch));
        Assert.True(nest.Switch.Status);
        RunUntil(() => Clip(nest.Ents) == "move", 1.5f);
        Swing(Col(nest.Ents));
        Assert.True(Plays("entDead") > 0);
        Assert.Equal("dead", Clip(nest.Ents));
        Assert.True(nest.Ents.dieParGo.activeSelf);
        RunUntil(() => !nest.EntsHatchery, 1.5f);

        var room = (Room7)Room("room7");
        // Room7 sits one unit to the right, so its ents come out at the hero's height and move
        // left. Touching checkHitArea makes them attack for 50 hit points.
        room.transform.position = hero.transform.position + Vector3.right;
        Ents ents = room.Ents;
        Host.Touch(Body, Col(room.Switch));
        RunUntil(() => Clip(ents) == "move", 1.5f);
        Assert.True(Plays("entBurn") > 0);
        Assert.Equal(hero.transform.position.y, ents.transform.position.y);
        float x = ents.transform.position.x;
        Host.Run(0.3f);
        Assert.True(ents.transform.position.x < x);
        Host.Touch(Body, Col(ents.transform.Find("checkHitArea")));
        RunUntil(() => hero.Hp < 100, 1);
        Assert.Equal("attack", Clip(ents));
        Assert.Equal(50, hero.Hp);

        // room12 restores each group's switch and hatched ents from its config
        RoomConfig.GetConfig("room12")["Switch6"] = true;
        RoomConfig.GetConfig("room12")["Ents6"] = true;
        var big = (Room12)Room("room12");
        Assert.True(big.Switch6.Status && big.Ents6.gameObject.activeSelf);
    }

    /// <summary>
    /// The room collider the hero's body touches last; Enter leaves it before touching the next, so
    /// only one room is entered at a time.
    /// </summary>
    Collider2D inRoom;
    static GameObject Loaded(string room) => GameObject.Find("[RoomManager]/" + room + "(Clone)");

    void Enter(string room)
    {
        if (inRoom) Host.Untouch(Body, inRoom);
        // One step after the touch lets rooms be loaded and dropped.
        Host.Touch(Body, inRoom = Col(Loaded(room)));
        Host.Step();
    }

    [Fact]
    public void EnteringARoomLoadsItsLinksDropsTheRestAndKeepsTheirState()
    {
        NewGame();
        // _ItemCount on the dark material follows lit torches in loaded rooms. It is 1 after
        // lighting room2's torch and 0 once room5 drops room2. It is 1 again after room3 reloads
        // room2 with the torch still burning.
        Material dark = Find<SpriteRenderer>("DarkEffect").material;
        Enter("room1");
        Assert.True(Loaded("room2") && Loaded("room3"));
        Swing(Col(Find<VinesBlock>("room1(Clone)/Vines/Vines1")));
        RunUntil(() => State == "Idle", 1);
        var torch = Find<Torch>("room2(Clone)/Torch");
        Host.Touch(Body, Col(torch));
        Host.Tap(Btn("FBtn"));
        RunUntil(() => torch.IsBurining, 2);
        Host.Untouch(Body, Col(torch));
        Host.Step();
        Assert.Equal(1, dark.GetFloat("_ItemCount"));

        Enter("room3");
        // Entering room3 keeps room2, adds room4 and room5 and drops room1, while room6 and room7
        // stay unloaded.
        Assert.True(Loaded("room2") && Loaded("room4") && Loaded("room5"));
        Assert.False(Loaded("room1"));
        Enter("room5");
        Assert.False(Loaded("room2"));
        Assert.Equal(0, dark.GetFloat("_ItemCount"));
        Enter("room3");
        Assert.True(Find<Torch>("room2(Clone)/Torch").IsBurining);
        Assert.False(Loaded("room6") || Loaded("room7"));
        Host.Step();
        Assert.Equal(1, dark.GetFloat("_ItemCount"));
    }

    [Fact]
    public void DoorSwitchesActOnlyWhenTheDoorChangesState()
    {
        Hero hero = NewGame();
        var (_, open, close) = BuildDoor();
        // Touching open twice and close twice plays the door sound only twice, once per real
        // change of state.
        foreach (DoorSwitch sw in new[] { open, open, close, close })
        {
            Host.Touch(Body, Col(sw));
            RunUntil(() => hero.CanMove, 3);
            Host.Untouch(Body, Col(sw));
        }
        Assert.Equal(2, Plays("door"));
    }

    [Fact]
    public void ElevatorStopsOnABoxBeneathAndGoesBackFromWhereItIs()
    {
        NewGame();
        // Depth 4 in 2 seconds is 2 units per second, so after 0.5 seconds the lift is near y -1
        // when the box stops it.
        var (lift, sw) = BuildLift(4, 2);
        GameObject box = Thing("Box", new Vector3(0, -4, 0), false);
        box.tag = "Box";
        Host.Touch(Body, Col(sw));
        Host.Run(0.5f);
        Host.Touch(Col(box), Col(lift));
        float y = lift.transform.position.y;
        Host.Run(0.5f);
        Assert.Equal(y, lift.transform.position.y);
        Host.Untouch(Body, Col(sw));
        // Going back from y takes y / -2 seconds; from about -1 that is 0.5, so 0.05 short the
        // lift is still below 0 and 0.1 later it is at 0.
        Host.Run(y / -2 - 0.05f);
        Assert.True(lift.transform.position.y < 0);
        Host.Run(0.1f);
        Assert.Equal(0, lift.transform.position.y);
    }

    [Fact]
    public void EntsOnlySeeAHeroAtTheirOwnHeight()
    {
        Hero hero = NewGame();
        var room = (Room7)Room("room7");
        // Room7 is placed 0.8 above the hero; touching checkHitArea from that height starts no
        // chase, and the hero keeps 100 hit points.
        room.transform.position = hero.transform.position + new Vector3(1, 0.8f, 0);
        Host.Touch(Body, Col(room.Switch));
        RunUntil(() => Clip(room.Ents) == "move", 1.5f);
        Host.Touch(Body, Col(room.Ents.transform.Find("checkHitArea")));
        Host.Run(1);
        Assert.False(room.Ents.isChasing);
        Assert.Equal(100, hero.Hp);
    }
}
