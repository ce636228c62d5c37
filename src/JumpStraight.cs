/*
 * Straight-jump state: plays jump-up once, blocks jumping while active, switches to Hurt or Dead
 * on those events, and each frame goes to JumpRun when the hero moves or to Fall when vertical
 * velocity is zero or below.
 */
using UnityEngine;
using DragonBones;

public class JumpStraight : BaseState
{
    public JumpStraight(){
        this.AnimName = "jump-up";
        this.LoopTimes = 1;
    }

    public override void SetActive(bool value){
        base.SetActive(value);
        AnimFSM.Instance.hero.CanJump = !value;
        if(value){
            EventCenter.AddListener(EventType.HERO_DEAD,ChangeToDead);
            EventCenter.AddListener(EventType.HERO_HURT,ChangeToHurt);
        }else{
            EventCenter.RemoveListener(EventType.HERO_DEAD,ChangeToDead);
            EventCenter.RemoveListener(EventType.HERO_HURT,ChangeToHurt);
        }

    }

    private void ChangeToHurt(){
        AnimFSM.Instance.ChangeState<Hurt>();
    }

    private void ChangeToDead(){
        AnimFSM.Instance.ChangeState<Dead>();
    }

    public override void Update(AnimFSM fsm){

        if(fsm.hero.IsMoving){
            fsm.ChangeState<JumpRun>();
        }
        

        // Both checks run in the same frame, so a moving hero at velocity 0 goes to JumpRun and
        // then straight on to Fall.
        if(fsm.hero.RigidBody.velocity.y <= 0){
            fsm.ChangeState<Fall>();
        }
    }
}
