/*
 * Pick-up state: while the get clip plays once, jumping, moving and attacking are disabled and
 * restored on exit; when the clip completes it broadcasts GET_THINGS and BUBBLE_HIDE, then returns
 * to Idle.
 */
using UnityEngine;
using DragonBones;

public class Get : BaseState
{
    public Get(){
        this.AnimName = "get";
        this.LoopTimes = 1;
    }

    public override void SetActive(bool value){
        base.SetActive(value);
        if(value){
            Hero.Instance.CanJump = Hero.Instance.CanMove = Hero.Instance.CanAttack =false;
            AnimFSM.Instance.DBAnimComponent.AddDBEventListener(EventObject.COMPLETE, OnGetCompleted);
        }else{
            Hero.Instance.CanJump = Hero.Instance.CanMove = Hero.Instance.CanAttack = true;
            AnimFSM.Instance.DBAnimComponent.RemoveDBEventListener(EventObject.COMPLETE, OnGetCompleted);
        }
    }

    /// <summary>
    /// The broadcasts go out before ChangeState, while this state is still active.
    /// </summary>
    private void OnGetCompleted(string type, EventObject eventObject){
        EventCenter.Broadcast(EventType.GET_THINGS);
        EventCenter.Broadcast(EventType.BUBBLE_HIDE);
        AnimFSM.Instance.ChangeState<Idle>();
    }    
}
