/*
 * Falling state: plays the jump-down clip once, blocks jumping and marks the hero falling while
 * active, and each frame checks for landing to switch to Run or Idle. Leaving it for any reason
 * broadcasts the landing sound event, including a switch to Hurt or Dead.
 */
using UnityEngine;
using DragonBones;

public class Fall : BaseState
{
    public Fall(){
        this.AnimName = "jump-down";
        this.LoopTimes = 1;
    }

    public override void SetActive(bool value){
        base.SetActive(value);
        AnimFSM.Instance.hero.CanJump = !value;
        Hero.Instance.IsFalling = value;
        if(value){
            AnimFSM.Instance.hero.JumpFallEnd = false;
            AnimFSM.Instance.DBAnimComponent.AddDBEventListener(EventObject.FADE_OUT_COMPLETE, OnFallOutCompleted);
            AnimFSM.Instance.DBAnimComponent.AddDBEventListener(EventObject.FADE_IN_COMPLETE, OnFallInCompleted);

            EventCenter.AddListener(EventType.HERO_DEAD,ChangeToDead);
            EventCenter.AddListener(EventType.HERO_HURT,ChangeToHurt);
        }else{
            AnimFSM.Instance.DBAnimComponent.RemoveDBEventListener(EventObject.FADE_OUT_COMPLETE, OnFallOutCompleted);
            AnimFSM.Instance.DBAnimComponent.RemoveDBEventListener(EventObject.FADE_IN_COMPLETE, OnFallInCompleted);
            EventCenter.Broadcast(EventType.AUDIO_HERO_LAND);

            EventCenter.RemoveListener(EventType.HERO_DEAD,ChangeToDead);
            EventCenter.RemoveListener(EventType.HERO_HURT,ChangeToHurt);
        }





    }

    private void OnFallOutCompleted(string type, EventObject eventObject){
    }

    private void OnFallInCompleted(string type, EventObject eventObject){
    }

    private void ChangeToHurt(){
        AnimFSM.Instance.ChangeState<Hurt>();
    }

    private void ChangeToDead(){
        AnimFSM.Instance.ChangeState<Dead>();
    }

    public override void Update(AnimFSM fsm){
        // && binds tighter than ||, so the hero counts as landed either when grounded and on a
        // collider, or whenever vertical velocity is exactly zero.
        if(fsm.hero.grounded && fsm.hero.isOnCollider || fsm.hero.RigidBody.velocity.y == 0){
            if(fsm.hero.IsMoving){
                fsm.ChangeState<Run>();
            }else{
                fsm.ChangeState<Idle>();
            }
            // JumpFallEnd is set after ChangeState, so it becomes true only once the next state is
            // already active.
            fsm.hero.JumpFallEnd = true;
        }
    }
}
