/*
 * Torch-lighting state: the onfire clip plays once with movement and jumping disabled, restored on
 * exit; on completion it broadcasts TORCH_ON and BUBBLE_HIDE and returns to Idle. It adds no hurt
 * or death listeners.
 */
using UnityEngine;
using DragonBones;

public class Light : BaseState
{
    public Light(){
        this.AnimName = "onfire";
        this.LoopTimes = 1;
    }

    public override void SetActive(bool value){
        base.SetActive(value);
        if(value){
            Hero.Instance.CanJump = Hero.Instance.CanMove = false;
            AnimFSM.Instance.DBAnimComponent.AddDBEventListener(EventObject.COMPLETE, OnLightCompleted);
        }else{
            Hero.Instance.CanJump = Hero.Instance.CanMove = true;
            AnimFSM.Instance.DBAnimComponent.RemoveDBEventListener(EventObject.COMPLETE, OnLightCompleted);
        }
    }

    private void OnLightCompleted(string type, EventObject eventObject){
        EventCenter.Broadcast(EventType.TORCH_ON);
        EventCenter.Broadcast(EventType.BUBBLE_HIDE);
        AnimFSM.Instance.ChangeState<Idle>();
    }    
}
