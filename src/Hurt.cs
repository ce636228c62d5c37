/*
 * Hurt state: plays the hurt clip once with movement and jumping disabled, restores both on exit
 * and returns to Idle when the clip completes. Only HERO_DEAD can interrupt it; a further
 * HERO_HURT is not subscribed here.
 */
using UnityEngine;
using DragonBones;

public class Hurt : BaseState
{
    public Hurt(){
        this.AnimName = "hurt";
        this.LoopTimes = 1;
    }

    public override void SetActive(bool value){
        base.SetActive(value);
        if(value){
            Hero.Instance.CanJump = Hero.Instance.CanMove = false;
            AnimFSM.Instance.DBAnimComponent.AddDBEventListener(EventObject.COMPLETE, OnHurtComplete);

            EventCenter.AddListener(EventType.HERO_DEAD,ChangeToDead);
        }else{
            // Restored on any exit, including the switch to Dead.
            Hero.Instance.CanJump = Hero.Instance.CanMove = true;
            AnimFSM.Instance.DBAnimComponent.RemoveDBEventListener(EventObject.COMPLETE, OnHurtComplete);

            EventCenter.RemoveListener(EventType.HERO_DEAD,ChangeToDead);
        }
    }

    private void ChangeToDead(){
        AnimFSM.Instance.ChangeState<Dead>();
    }

    private void OnHurtComplete(string type, EventObject eventObject){
        AnimFSM.Instance.ChangeState<Idle>();
    }
}
