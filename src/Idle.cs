/*
 * Idle state: loops its clip (LoopTimes 0) and, while active, listens for the hero events that
 * lead to attack, jump, light, fall, hurt, death or collecting, switching through AnimFSM. Each
 * frame it moves to Run when the hero moves and may move. Its clip name is picked at activation
 * from health and a Firebrand component, and two events swap to the fire idle clip without leaving
 * the state.
 */
using UnityEngine;
using DragonBones;

public class Idle : BaseState
{
    public Idle(){
        this.AnimName = "idle";
        this.LoopTimes = 0;
    }

    public override void SetActive(bool value){
        base.SetActive(value);

        if(value){

            // AnimFSM reads AnimName only after SetActive(true), so this choice decides the clip
            // played. Order sets priority: below HpUpLimit shows wounded even with a Firebrand
            // component, e.g. Hp 2 of 3 picks wounded.
            if(Hero.Instance.Hp < Hero.Instance.HpUpLimit){
                this.AnimName = "wounded";
            }else if(Hero.Instance.GetComponent<Firebrand>() != null){
                this.AnimName = "idle_fire";
            }else{
                this.AnimName = "idle";
            }
            

            EventCenter.AddListener(EventType.HERO_ATTACK_START,ChangeToAttack);
            EventCenter.AddListener(EventType.HERO_JUMP,ChangeToJumpStraight);
            EventCenter.AddListener(EventType.HERO_DEAD,ChangeToDead);
            EventCenter.AddListener(EventType.HERO_LIGHT,ChangeToLight);
            EventCenter.AddListener(EventType.HERO_FALL,ChangeToFall);
            EventCenter.AddListener(EventType.HERO_HURT,ChangeToHurt);
            EventCenter.AddListener(EventType.HERO_RECOVERY_HP,ChangeToIdleFire);
            EventCenter.AddListener(EventType.HERO_GET_FIREBRAND,ChangeToIdleFire);
            EventCenter.AddListener(EventType.HERO_COLLECT,ChangeToGet);
        }else{
            // Each listener added above is removed here so that no handler of this inactive Idle
            // keeps switching states.
            EventCenter.RemoveListener(EventType.HERO_ATTACK_START,ChangeToAttack);
            EventCenter.RemoveListener(EventType.HERO_JUMP,ChangeToJumpStraight);
            EventCenter.RemoveListener(EventType.HERO_DEAD,ChangeToDead);
            EventCenter.RemoveListener(EventType.HERO_LIGHT,ChangeToLight);
            EventCenter.RemoveListener(EventType.HERO_FALL,ChangeToFall);
            EventCenter.RemoveListener(EventType.HERO_HURT,ChangeToHurt);
            EventCenter.RemoveListener(EventType.HERO_RECOVERY_HP,ChangeToIdleFire);
            EventCenter.RemoveListener(EventType.HERO_GET_FIREBRAND,ChangeToIdleFire);
            EventCenter.RemoveListener(EventType.HERO_COLLECT,ChangeToGet);
        }
    }

    private void ChangeToGet(){
        AnimFSM.Instance.ChangeState<Get>();
    }

    private void ChangeToIdleFire(){
        // Changes the clip in place with a 0.2 s fade and no state change, so listeners and
        // lastState stay as they are; the name is reselected on the next activation.
        this.AnimName = "idle_fire";
        AnimFSM.Instance.DBAnimComponent.animation.FadeIn(AnimName,0.2f,LoopTimes,0,null);
    }

    private void ChangeToHurt(){
        AnimFSM.Instance.ChangeState<Hurt>();
    }

    private void ChangeToFall(){
        AnimFSM.Instance.ChangeState<Fall>();
    }

    private void ChangeToLight(){
        AnimFSM.Instance.ChangeState<Light>();
    }

    private void ChangeToDead(){
        AnimFSM.Instance.ChangeState<Dead>();
    }

    public override void Update(AnimFSM fsm){
        if(fsm.hero.IsMoving && fsm.hero.CanMove){
            fsm.ChangeState<Run>();
        }
    }

    private void ChangeToAttack(){
        AnimFSM.Instance.ChangeState<Attack>();
    }

    private void ChangeToJumpStraight(){
        AnimFSM.Instance.ChangeState<JumpStraight>();
    }
}
