/*
 * The hero's running state in AnimFSM. While the state is active, it listens for hero events and
 * switches the machine to the matching state. SetActive(false) removes the same listeners, so an
 * inactive Run does not react. Each Update returns to Idle once the hero stops moving.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 角色奔跑状态
/// </summary>
public class Run : BaseState
{
    public Run()
    {
        AnimName = "run";

        LoopTimes = 0;
    }

    public override void SetActive(bool value)
    {
        // Base activation runs first, then the listeners are added or removed to match.
        base.SetActive(value);
        if (value)
        {
            EventCenter.AddListener(EventType.HERO_ATTACK_START, ChangeToAttack);
            EventCenter.AddListener(EventType.HERO_JUMP, ChangeToJumpRun);
            EventCenter.AddListener(EventType.HERO_DEAD, ChangeToDead);
            EventCenter.AddListener(EventType.HERO_FALL, ChangeToFall);

            EventCenter.AddListener(EventType.HERO_PUSH, ChangeToPush);

            EventCenter.AddListener(EventType.HERO_LIGHT, ChangeToLight);
            EventCenter.AddListener(EventType.HERO_COLLECT, ChangeToGet);

            EventCenter.AddListener(EventType.HERO_HURT, ChangeToHurt);
        }
        else
        {
            // Each removal passes the same method group that was added. A listener left unremoved
            // would keep firing ChangeState after Run is no longer active.
            EventCenter.RemoveListener(EventType.HERO_ATTACK_START, ChangeToAttack);
            EventCenter.RemoveListener(EventType.HERO_JUMP, ChangeToJumpRun);
            EventCenter.RemoveListener(EventType.HERO_DEAD, ChangeToDead);
            EventCenter.RemoveListener(EventType.HERO_FALL, ChangeToFall);

            EventCenter.RemoveListener(EventType.HERO_PUSH, ChangeToPush);

            EventCenter.RemoveListener(EventType.HERO_LIGHT, ChangeToLight);
            EventCenter.RemoveListener(EventType.HERO_COLLECT, ChangeToGet);

            EventCenter.RemoveListener(EventType.HERO_HURT, ChangeToHurt);
        }
    }

    private void ChangeToGet()
    {
        AnimFSM.Instance.ChangeState<Get>();
    }

    private void ChangeToHurt()
    {
        AnimFSM.Instance.ChangeState<Hurt>();
    }

    private void ChangeToLight()
    {
        AnimFSM.Instance.ChangeState<Light>();
    }

    private void ChangeToPush()
    {
        // A push only switches state when the hero faces a box; otherwise the event is ignored and
        // the hero stays in Run.
        if (Hero.Instance.IsFaceBox)
        {
            AnimFSM.Instance.ChangeState<Push>();
        }
    }

    private void ChangeToFall()
    {
        AnimFSM.Instance.ChangeState<Fall>();
    }

    private void ChangeToDead()
    {
        AnimFSM.Instance.ChangeState<Dead>();
    }

    private void ChangeToJumpRun()
    {
        AnimFSM.Instance.ChangeState<JumpRun>();
    }

    private void ChangeToAttack()
    {
        AnimFSM.Instance.ChangeState<Attack>();
    }

    public override void Update(AnimFSM fsm)
    {
        // Stopping is checked every frame, so Idle follows as soon as IsMoving turns false.
        if (!fsm.hero.IsMoving)
        {
            fsm.ChangeState<Idle>();
        }
    }
}
