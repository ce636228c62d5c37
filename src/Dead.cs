/*
 * Death state: activation locks movement and jumping, with nothing restored on exit, and the death
 * clip's completion flags the hero dead, unsubscribes that handler and opens the game-over panel.
 */
using UnityEngine;
using DragonBones;

public class Dead : BaseState
{
    public Dead(){
        this.AnimName = "dead";
        this.LoopTimes = 1;
    }

    public override void SetActive(bool value){
        base.SetActive(value);


        if(value){
            Hero.Instance.CanMove = Hero.Instance.CanJump = false;
            AnimFSM.Instance.DBAnimComponent.AddDBEventListener(EventObject.COMPLETE, OnHeroDeadComplete);
        }
    }

    private void OnHeroDeadComplete(string type, EventObject eventObject){
        GameMainData.heroDead = true; 
        AnimFSM.Instance.DBAnimComponent.RemoveDBEventListener(EventObject.COMPLETE, OnHeroDeadComplete);
        PanelManager.Instance.Open(PanelName.GameOverPanel);
    } 
}
