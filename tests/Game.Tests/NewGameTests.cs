/*
 * Plays a new game from the title: the walk into room1, taking the Firebrand, and the controls
 * fading in.
 */
using DragonBones;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NewGameTests : GameTest
{
    [Fact]
    public void StartWalksInTakesTheFireAndShowsTheControls()
    {
        TapOnTitle("StartGameBtn");
        Host.Run(1.2f);
        Assert.Equal("Main", Host.ActiveScene);
        Assert.NotNull(GameObject.Find("[RoomManager]/room1(Clone)"));
        Assert.False(Hero.Instance.CanMove);

        // The scene's Firebrand object is gone once the hero has a Firebrand component, and the
        // hero then plays idle_fire with every action enabled.
        RunUntil(() => Hero.Instance.GetComponent<Firebrand>() != null, 5);
        Assert.False(GameObject.Find("Firebrand"));
        Assert.Equal("idle_fire", Hero.Instance.GetComponent<UnityArmatureComponent>().animation.lastAnimationName);
        Assert.True(Hero.Instance.CanMove && Hero.Instance.CanJump && Hero.Instance.CanAttack);
        Host.Run(3.2f);
        Assert.Equal(1, Find<Image>("Canvas/HeroCtrlPanel/RightBtn").color.a, 2);
    }
}
