/*
 * Attack state: plays the attack clip once, locks movement and jumping while active, and turns the
 * clip's frame events into HERO_ATTACK broadcasts. Its listeners are added on activation and
 * removed on deactivation, so hurt, death or clip completion each leave it through
 * AnimFSM.ChangeState, which deactivates it first.
 */
using UnityEngine;
using DragonBones;

public class Attack : BaseState
{
    public Attack(){
        this.AnimName = "attack";
        this.LoopTimes = 1;
    }
    public override void SetActive(bool value){
        base.SetActive(value);
        // On exit the attack area and attacking flag are cleared whichever transition ended the
        // attack, e.g. being hurt mid-swing.
        if(!value){
            Hero.Instance.SetAttackAreaEnable(false);
            Hero.Instance.IsAttacking = false;
        }

        AnimFSM.Instance.hero.CanMove = !value;
        AnimFSM.Instance.hero.CanJump = !value;

        if(value){
            AnimFSM.Instance.DBAnimComponent.AddDBEventListener(EventObject.FRAME_EVENT, OnAttack);
            AnimFSM.Instance.DBAnimComponent.AddDBEventListener(EventObject.COMPLETE, OnAttackCompleted);

            EventCenter.AddListener(EventType.HERO_DEAD,ChangeToDead);
            EventCenter.AddListener(EventType.HERO_HURT,ChangeToHurt);
        }else{
            AnimFSM.Instance.DBAnimComponent.RemoveDBEventListener(EventObject.FRAME_EVENT, OnAttack);
            AnimFSM.Instance.DBAnimComponent.RemoveDBEventListener(EventObject.COMPLETE, OnAttackCompleted);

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

    private void OnAttack(string type, EventObject eventObject){
        // Only the frame event named fire broadcasts the hit; other frame events of the clip are
        // ignored.
        if(eventObject.name == "fire"){
            EventCenter.Broadcast(EventType.HERO_ATTACK);
        }
    }

    private void OnAttackCompleted(string type, EventObject eventObject){
        AnimFSM.Instance.ChangeState<Idle>();
        Hero.Instance.SetAttackAreaEnable(false);
        Hero.Instance.IsAttacking = false;
    }
}
