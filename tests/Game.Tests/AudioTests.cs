using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The AudioManager answering the game's events and the armatures' sound events.</summary>
public class AudioTests : GameTest
{
    static void Hold(string button, float seconds)
    {
        GameObject go = Btn(button);
        Host.Hold(go);
        Host.Run(seconds);
        Host.Release(go);
    }

    [Fact]
    public void AudioAnswersClicksSceneMusicSteppingLandingAndGameOver()
    {
        TapOnTitle("StartGameBtn");
        AudioSource bgm = AudioManager.Instance.bgmAS;
        Assert.Equal(1, Plays("buttonClick"));
        Host.Run(1.2f);
        RunUntil(() => Hero.Instance.CanMove, 10);
        Assert.Equal("gameBGM", bgm.clip.name);
        Assert.True(bgm.isPlaying);

        Hold("RightBtn", 0.5f); // the run clip's "hero_run_left" sound event
        Assert.Equal(1, Plays("heroLeftStep"));
        Hold("JumpBtn", 0.1f);
        RunUntil(() => State == "Idle", 3);
        Assert.Equal(1, Plays("heroLand"));

        Host.Touch(Body, Thorns());
        RunUntil(() => Plays("gameOver") == 1, 4); // two hits of 50
        Assert.False(bgm.isPlaying);

        // back to the title: the kept AudioManager plays the start music
        RunUntil(() => GameObject.Find("BackMainGameBtn") != null, 3);
        int tracks = Plays("startBGM");
        Host.Tap(GameObject.Find("BackMainGameBtn"));
        Host.Run(0.5f);
        Assert.Equal("Start", Host.ActiveScene);
        Assert.True(bgm.isPlaying);
        Assert.Equal("startBGM", bgm.clip.name);
        Assert.Equal(tracks + 1, Plays("startBGM"));    // the title's own AudioManager gives way

        Host.Run(1);
        int clicks = Plays("buttonClick");
        Host.Tap(GameObject.Find("StartGameBtn"));
        Assert.Equal(clicks + 1, Plays("buttonClick"));
    }
}
