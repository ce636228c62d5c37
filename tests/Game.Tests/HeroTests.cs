/*
 * Starts each scenario with a fresh game from NewGame. It then presses the on-screen buttons
 * through the Host's pointer calls (Hold, Release, Tap, PointerEnter, PointerExit), touches
 * colliders directly with Touch and Untouch, and advances simulated time. Checks are made on the
 * hero's animation State, world position, velocity, Hp, and the control panel's buttons and hint
 * bubble. The first group covers what the player sees. The group after the divider pins down the
 * rules those behaviours rest on: a frozen hero drops input, an attack locks movement and blocks
 * thorn damage, and each hit delays recovery.
 */
using System.Linq;
using DragonBones;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The hero under the touch controls: moving, jumping, attacking, hurt and death,
/// pushing boxes, the camera and the hint bubbles.</summary>
public class HeroTests : GameTest
{
    /// <summary>
    /// These are properties, not fields, so every read goes through the current Hero.Instance that
    /// NewGame has just built.
    /// </summary>
    static Collider2D AttackArea => Hero.Instance.attackArea.GetComponent<Collider2D>();
    static float X => Hero.Instance.transform.position.x;
    static float Y => Hero.Instance.transform.position.y;

    [Fact]
    public void ArrowsMoveAndTurnTheHeroAndSlidingSwitchesDirection()
    {
        Hero hero = NewGame();
        GameObject left = Btn("LeftBtn"), right = Btn("RightBtn");
        // x0 is read before any press, so the later checks measure only the movement caused by the
        // arrows.
        float x0 = X;
        Host.Hold(left);
        Host.Run(0.5f);
        Assert.Equal("Run", State);
        Assert.True(hero.IsMoving);
        Assert.True(X < x0 - 1, "moved left");
        // A negative x scale means the hero's sprite is mirrored to face left.
        Assert.True(hero.transform.localScale.x < 0);

        // the finger slides onto the right arrow without lifting
        Host.PointerExit(left);
        Host.PointerEnter(right);
        float x1 = X;
        Host.Run(0.5f);
        Assert.Equal("Run", State);
        Assert.True(X > x1 + 1, "moved right");
        Assert.True(hero.transform.localScale.x > 0);

        // Both arrows must be let go before the hero returns to Idle with zero horizontal speed:
        // the left one by PointerUp, the right one by the finger leaving it.
        Host.PointerUp(left);
        Host.PointerExit(right);
        Host.Run(0.1f);
        Assert.Equal("Idle", State);
        Assert.False(hero.IsMoving);
        Assert.Equal(0, hero.RigidBody.velocity.x);
    }

    [Fact]
    public void JumpRisesFallsAndLandsWithTheLandingSoundOncePerPress()
    {
        Hero hero = NewGame();
        GameObject jump = Btn("JumpBtn"), right = Btn("RightBtn");

        // One Step with jump held is enough to enter JumpStraight; the test then waits for the
        // fall and the landing at ground height 0.
        Host.Hold(jump);
        Host.Step();
        Assert.Equal("JumpStraight", State);
        RunUntil(() => State == "Fall", 2);
        Assert.True(Y > 1, "rose");
        RunUntil(() => State == "Idle", 2);
        Assert.Equal(0, Y, 2);
        // heroLand is counted over the whole test: 1 after this landing, 2 after the running jump,
        // 3 after the ledge.
        Assert.Equal(1, Plays("heroLand"));
        Host.Run(1);                    // still held: no second jump
        Assert.Equal("Idle", State);
        Assert.Equal(0, Y, 2);
        Host.Release(jump);

        // Running first turns the jump into JumpRun. With right still held, the hero lands
        // straight into Run.
        Host.Hold(right);
        Host.Run(0.2f);
        Host.Hold(jump);
        Host.Step();
        Assert.Equal("JumpRun", State);
        RunUntil(() => State == "Fall", 2);
        RunUntil(() => State == "Run", 2);
        Assert.Equal(2, Plays("heroLand"));
        Host.Release(jump);
        Host.Release(right);

        // walking off a ledge: the floor drops away under the hero
        Host.Run(0.1f);
        // The floor is moved from under the hero, rather than the hero being moved, so the fall
        // begins without any input. The landing is expected at the new height of -2.
        GameObject.Find("Ground").transform.position = new Vector3(0, -2, 0);
        RunUntil(() => State == "Fall", 1);
        Host.Hold(jump);                // no jump in the air
        Host.Step();
        // A downward velocity after the held jump shows that the press gave no lift in mid-air.
        Assert.True(hero.RigidBody.velocity.y < 0);
        RunUntil(() => State == "Idle", 2);
        Assert.Equal(-2, Y, 2);
        Assert.Equal(3, Plays("heroLand"));
    }

    [Fact]
    public void AttackOpensTheAttackAreaOnTheFireFrameAndBurnsTheVines()
    {
        Hero hero = NewGame();
        // These vines can be anywhere in the level, because the attack area's contact is made
        // directly with Touch.
        Vines vines = ((Room5)Room("room5")).Vines1.GetComponent<Vines>();

        Host.Tap(Btn("ABtn"));
        Host.Step();
        Assert.Equal("Attack", State);
        Assert.True(hero.IsAttacking);
        Assert.False(hero.CanMove);
        // The attack area stays off at the start of the clip; the Touch below only counts once it
        // is on.
        Assert.False(hero.attackArea.activeSelf);
        RunUntil(() => hero.attackArea.activeSelf, 0.4f);   // the clip's "fire" frame
        Host.Touch(AttackArea, vines.GetComponent<Collider2D>());
        Assert.True(vines.IsBurning);
        RunUntil(() => State == "Idle", 0.5f);
        Assert.False(hero.attackArea.activeSelf);
        Assert.False(hero.IsAttacking);
        Assert.True(hero.CanMove);
        Host.Run(0.5f);
        // A destroyed object converts to false, so this confirms the burning vines were removed
        // within the extra half second.
        Assert.False(vines, "burnt away");

        // in the air the press is used up without an attack
        Host.Hold(Btn("JumpBtn"));
        Host.Step();
        Host.Tap(Btn("ABtn"));
        Host.Step();
        Assert.Equal("JumpStraight", State);
        Assert.False(hero.IsAttacking);
        RunUntil(() => State == "Idle", 3);
        // The extra Step after landing shows that the air-time tap was not stored to fire on
        // landing. The fresh tap after releasing jump does attack.
        Host.Step();
        Assert.Equal("Idle", State);
        Assert.False(hero.inputCtrller.Attack);
        Host.Release(Btn("JumpBtn"));
        Host.Tap(Btn("ABtn"));
        Host.Step();
        Assert.Equal("Attack", State);
    }

    [Fact]
    public void ThornsHurtTheHeroWhoRecoversThenDiesAndTheGameIsOver()
    {
        Hero hero = NewGame();
        HurtEffect overlay = Ctrl.hurtEffect;
        Collider2D thorns = Thorns();

        // From full Hp, one thorn hit leaves 50. So a hit costs 50, and the limit is 100, as the
        // two deadly hits later confirm.
        Host.Touch(Body, thorns);
        Host.Step();
        Assert.Equal(50, hero.Hp);
        Assert.Equal("Hurt", State);
        Assert.True(overlay.gameObject.activeSelf);
        // Leaving the thorns now keeps further hits from landing during the recovery checked next.
        Host.Untouch(Body, thorns);
        RunUntil(() => State == "Idle", 1);

        RunUntil(() => hero.Hp == hero.HpUpLimit, 6);
        // Hp is already full at this point; the overlay is expected to stay on and then turn off
        // within another 1.5 s.
        Assert.True(overlay.gameObject.activeSelf, "fades out, not cut");
        RunUntil(() => !overlay.gameObject.activeSelf, 1.5f);

        Host.Touch(Body, thorns);       // 50 now, 50 three seconds later
        // Two hits three seconds apart take Hp from 100 to 0, so 4 s covers the second hit.
        RunUntil(() => State == "Dead", 4);
        Assert.Equal(0, hero.Hp);
        Assert.Equal(1, Plays("gameOver"));
        Assert.False(AudioManager.Instance.bgmAS.isPlaying);
        // The game-over panel is not shown at once; it appears under Canvas/PanelManager within
        // 1.5 s of death.
        Assert.Null(GameObject.Find("GameOverPanel(Clone)"));
        RunUntil(() => GameObject.Find("Canvas/PanelManager/GameOverPanel(Clone)") != null, 1.5f);
        Assert.True(GameMainData.heroDead);
        Host.Run(5);                    // no recovery after death, so the thorns hurt no more
        Assert.Equal(0, hero.Hp);
        Assert.Equal(1, Plays("gameOver"));
    }

    [Fact]
    public void WalkingIntoABoxPushesItSlowlyAndLeavingItRestoresTheSpeed()
    {
        Hero hero = NewGame();
        Collider2D box = ((Room7)Room("room7")).Box.GetComponent<Collider2D>();
        // The box is placed one unit ahead on the right, in the hero's path.
        box.transform.position = hero.transform.position + Vector3.right;   // a box just ahead
        GameObject left = Btn("LeftBtn"), right = Btn("RightBtn");

        Host.Hold(right);
        Host.Run(0.2f);
        Host.Touch(Body, box);
        Host.Run(0.1f);
        Assert.True(hero.IsFaceBox);
        Assert.Equal("Push", State);
        // Pushing moves the hero at 1.5, half of the run speed of 3 checked further on.
        Assert.Equal(1.5f, hero.RigidBody.velocity.x, 3);
        Host.Hold(Btn("JumpBtn"));      // no jump while pushing
        Host.Run(0.1f);
        Host.Release(Btn("JumpBtn"));
        Assert.Equal("Push", State);
        // The jump held while pushing changed nothing: the state is still Push and the hero is
        // still at ground height 0.
        Assert.Equal(0, Y, 3);

        Host.Release(right);            // stopping
        Host.Run(0.1f);
        Assert.Equal("Idle", State);
        Assert.False(hero.IsFaceBox);

        Host.Hold(left);                // walking away from the box is no push
        Host.Run(0.1f);
        Assert.Equal("Run", State);
        Assert.False(hero.IsFaceBox);
        // Moving away from the box is ordinary running, at the full speed of 3.
        Assert.Equal(-3, hero.RigidBody.velocity.x, 3);
        Host.Release(left);

        Host.Hold(right);
        Host.Run(0.1f);
        Assert.Equal("Push", State);
        Host.Untouch(Body, box);        // leaving the box
        Host.Run(0.1f);
        Assert.False(hero.IsFaceBox);
        Assert.Equal("Run", State);
        // Once the box is no longer touched, the full speed of 3 returns while right is still
        // held.
        Assert.Equal(3, hero.RigidBody.velocity.x, 3);
    }

    [Fact]
    public void CameraFollowsTheHeroExceptDuringAFrescoPan()
    {
        NewGame();
        Transform cam = Camera.main.transform;
        var controller = cam.GetComponent<CameraController>();
        Host.Hold(Btn("RightBtn"));
        Host.Run(1);
        Host.Release(Btn("RightBtn"));
        Host.Run(1.5f);
        // After the hero stops, the camera settles on his x and 0.56 above him within 1.5 s.
        Assert.Equal(X, cam.position.x, 1);
        Assert.Equal(Y + 0.56f, cam.position.y, 1);

        // lighting room4's torch plays its fresco: the camera pans to (3, 2) and back to the hero
        GameMainData.areadyShowedFirstBubble = true;
        Room4 room = (Room4)Room("room4");
        Host.Touch(Body, room.Torch.GetComponent<Collider2D>());
        Host.Tap(Btn("FBtn"));
        // FollowHero turns false when the fresco pan starts. After 1.5 s more the camera is
        // expected at (3, 2).
        RunUntil(() => !controller.FollowHero, 2);
        Host.Run(1.5f);
        Assert.Equal(3, cam.position.x, 1);
        Assert.Equal(2, cam.position.y, 1);
        // The fresco gets up to 4 s to finish before following resumes; the camera is then back on
        // the hero's offset.
        RunUntil(() => controller.FollowHero, 4);
        Host.Run(1.5f);
        Assert.Equal(X, cam.position.x, 1);
        Assert.Equal(Y + 0.56f, cam.position.y, 1);
    }

    [Fact]
    public void FireHintsPulseAUntilTheFirstVinesBurnThenFAndGetHintsPulseX()
    {
        Hero hero = NewGame();
        HeroCtrlPanel ctrl = Ctrl;
        GameObject bubble = hero.transform.Find("Bubble").gameObject;
        // room1's vines are the first vines, the ones that bring up the fire hint.
        Collider2D vines = GameObject.Find("[RoomManager]/room1(Clone)/Vines/Vines1").GetComponent<Collider2D>();

        Host.Touch(Body, vines);
        Host.Run(0.5f);
        Assert.True(bubble.activeSelf);
        Assert.Equal("fire", bubble.GetComponent<UnityArmatureComponent>().animation.lastAnimationName);
        Assert.True(ctrl.aBtn.gameObject.activeSelf);
        Assert.False(ctrl.fBtn.gameObject.activeSelf);
        // A scale above 1.05 is taken as proof that the button is pulsing.
        Assert.True(ctrl.aBtn.transform.localScale.x > 1.05f, "A pulses");

        Host.Tap(ctrl.aBtn.gameObject);
        RunUntil(() => hero.attackArea.activeSelf, 1);
        Host.Touch(AttackArea, vines);
        Host.Step();
        // Burning the first vines sets the flag, hides the bubble and returns A to a scale of 1.
        Assert.True(GameMainData.areadyShowedFirstBubble);
        Assert.False(bubble.activeSelf);
        Assert.Equal(1, ctrl.aBtn.transform.localScale.x, 3);
        Collider2D moreVines = ((Room5)Room("room5")).Vines1.GetComponent<Collider2D>();
        Host.Touch(Body, moreVines);    // no hint at later vines: A stays to burn them
        Host.Step();
        Assert.True(ctrl.aBtn.gameObject.activeSelf);
        Assert.False(ctrl.fBtn.gameObject.activeSelf);
        Host.Untouch(Body, moreVines);

        // The room3 torch swaps A for a pulsing F. Leaving the torch swaps A back and resets F's
        // scale to 1.
        Room3 room = (Room3)Room("room3");
        Collider2D torch = room.Torch.GetComponent<Collider2D>();
        Host.Touch(Body, torch);
        Host.Run(0.5f);
        Assert.True(ctrl.fBtn.gameObject.activeSelf);
        Assert.False(ctrl.aBtn.gameObject.activeSelf);
        Assert.True(ctrl.fBtn.transform.localScale.x > 1.05f, "F pulses");
        Host.Untouch(Body, torch);
        Host.Step();
        Assert.True(ctrl.aBtn.gameObject.activeSelf);
        Assert.False(ctrl.fBtn.gameObject.activeSelf);
        Assert.Equal(1, ctrl.fBtn.transform.localScale.x, 3);

        // The chest brings back the bubble with the "get" animation and swaps A for a pulsing X.
        // Leaving the chest undoes this.
        Collider2D chest = room.Chest.GetComponent<Collider2D>();
        Host.Touch(Body, chest);
        Host.Run(0.5f);
        Assert.True(bubble.activeSelf);
        Assert.Equal("get", bubble.GetComponent<UnityArmatureComponent>().animation.lastAnimationName);
        Assert.True(ctrl.xBtn.gameObject.activeSelf);
        Assert.False(ctrl.aBtn.gameObject.activeSelf);
        Assert.True(ctrl.xBtn.transform.localScale.x > 1.05f, "X pulses");
        Host.Untouch(Body, chest);
        Host.Step();
        Assert.True(ctrl.aBtn.gameObject.activeSelf);
        Assert.False(ctrl.xBtn.gameObject.activeSelf);
        Assert.Equal(1, ctrl.xBtn.transform.localScale.x, 3);
    }

    // ---------- rules the jobs rest on ----------

    [Fact]
    public void FrozenHeroIgnoresMoveJumpAndAttackAndThePressesAreNotKept()
    {
        Hero hero = NewGame();
        float x0 = X;
        // While FreezeAct(true) holds, the presses below should change neither position nor state,
        // and the attack press should not be stored.
        hero.FreezeAct(true);
        Host.Hold(Btn("RightBtn"));
        Host.Hold(Btn("JumpBtn"));
        Host.Tap(Btn("ABtn"));
        Host.Run(0.5f);
        Assert.Equal(x0, X, 3);
        Assert.Equal(0, Y, 3);
        Assert.Equal("Idle", State);
        Assert.False(hero.inputCtrller.Attack);

        // Jump is released before unfreezing, so only the still-held right arrow acts. The run
        // that follows shows that the earlier attack press was dropped.
        Host.Release(Btn("JumpBtn"));
        hero.FreezeAct(false);
        Host.Run(0.5f);
        Assert.True(X > x0 + 1, "moves again");
        Assert.Equal("Run", State);      // the attack pressed while frozen is gone
    }

    [Fact]
    public void AttackHoldsTheHeroAndShieldsHimFromThorns()
    {
        Hero hero = NewGame();
        Host.Tap(Btn("ABtn"));
        Host.Step();
        // x0 is taken after the attack has started, so the check below shows that the held arrow
        // moves nothing during the clip.
        float x0 = X;
        Host.Hold(Btn("RightBtn"));
        Host.Run(0.2f);
        Assert.Equal("Attack", State);
        Assert.Equal(x0, X, 3);
        // Touching the thorns mid-attack leaves Hp at its limit.
        Host.Touch(Body, Thorns());
        Assert.Equal(hero.HpUpLimit, hero.Hp);
        RunUntil(() => State == "Run", 1);      // the clip ends with the arrow still held
        Assert.True(hero.CanMove);
    }

    [Fact]
    public void EachHitPutsOffTheRecoveryAndADeadHeroTakesNoMoreHits()
    {
        Hero hero = NewGame();
        // Two hits of 20 take Hp from 100 to 80 and then 60. Hp stays at 60 because the second hit
        // starts the wait before recovery over again.
        hero.Damage(20);
        Host.Run(3);
        hero.Damage(20);
        Host.Run(3);
        Assert.Equal(60, hero.Hp);          // 5 s after the first hit, 3 s after the second
        RunUntil(() => hero.Hp == hero.HpUpLimit, 2.5f);

        // An overkill hit brings Hp to exactly 0, not below, and one Step is enough to enter Dead.
        hero.Damage(500);
        Assert.Equal(0, hero.Hp);
        Host.Step();
        Assert.Equal("Dead", State);
        // Hits after death change nothing. Six seconds pass with no recovery, gameOver plays only
        // once, and a held arrow gives no speed.
        hero.Damage(10);
        Host.Run(6);
        Assert.Equal(0, hero.Hp);
        Assert.Equal("Dead", State);
        Assert.Equal(1, Plays("gameOver"));
        Host.Hold(Btn("RightBtn"));
        Host.Run(0.3f);
        Assert.Equal(0, hero.RigidBody.velocity.x);
    }
}
