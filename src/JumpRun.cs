/*
 * Running-jump state: blocks jumping while active, switches to Hurt or Dead on those events, and
 * each frame drops to JumpStraight when the hero stops moving or to Fall once vertical velocity is
 * zero or below.
 */
using UnityEngine;
using DragonBones;

public class JumpRun : BaseState
{
    public JumpRun(){
        this.AnimName = "jump-run";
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
        
        if(!fsm.hero.IsMoving){
            fsm.ChangeState<JumpStraight>();
        }
        // Update keeps running after the JumpStraight switch, so the velocity check can replace it
        // in the same frame; at Hp 0 that check is skipped.
        if(fsm.hero.Hp == 0){
            return;
        }
        if(fsm.hero.RigidBody.velocity.y <= 0){
            fsm.ChangeState<Fall>();
        }
    }
    
}
