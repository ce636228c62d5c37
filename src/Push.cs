/*
 * Push state: loops the push clip, disables attacking and switches the hero to push force while
 * active, restoring attack and move force on exit. It leaves for Idle when the hero stops moving
 * or HERO_PUSH_CANCEL fires, and for Hurt or Dead on those events.
 */
using UnityEngine;
using DragonBones;

public class Push : BaseState
{
    public Push(){
        this.AnimName = "push";
        this.LoopTimes = 0;
    }

    public override void SetActive(bool value){
        base.SetActive(value);
        if(value){
            Hero.Instance.CanAttack = false;
            Hero.Instance.ChangeToPushForce();
            EventCenter.AddListener(EventType.HERO_DEAD,ChangeToDead);
            EventCenter.AddListener(EventType.HERO_PUSH_CANCEL,ChangeToIdle);
            EventCenter.AddListener(EventType.HERO_HURT,ChangeToHurt);
        }else{
            Hero.Instance.CanAttack = true;
            Hero.Instance.ChangeToMoveForce();
            EventCenter.RemoveListener(EventType.HERO_DEAD,ChangeToDead);
            EventCenter.RemoveListener(EventType.HERO_PUSH_CANCEL,ChangeToIdle);
            EventCenter.RemoveListener(EventType.HERO_HURT,ChangeToHurt);
        }
    }

    private void ChangeToHurt(){
        AnimFSM.Instance.ChangeState<Hurt>();
    }

    private void ChangeToIdle(){
        AnimFSM.Instance.ChangeState<Idle>();
    }

    private void ChangeToDead(){
        AnimFSM.Instance.ChangeState<Dead>();
    }

    public override void Update(AnimFSM fsm){
        base.Update(fsm);
        // Checked every frame, so any stop in movement ends the push even without a cancel event.
        if(!fsm.hero.IsMoving){
            AnimFSM.Instance.ChangeState<Idle>();
        }
    }
}
