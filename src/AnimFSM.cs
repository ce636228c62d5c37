/*
 * Runs the hero's animation state machine: Start enters Idle and plays its clip, Update hands each
 * frame to the current state, and ChangeState swaps states and fades the new clip in over 0.1 s.
 * States reach the machine through the static Instance.
 */
using UnityEngine;
using DragonBones;

public class AnimFSM : MonoBehaviour
{
    private static AnimFSM instance = null;
    public static AnimFSM Instance {
        get {
            if(instance == null) {
                instance = FindObjectOfType<AnimFSM>();
            }
            return instance;
        }
    }

    public UnityArmatureComponent DBAnimComponent;
    public Hero hero;

    public BaseState currentState { get; private set; }  
    public BaseState lastState { get; private set; }


    private void Awake()
    {
    }

    void Start()
    {
        currentState = StateFactory.Create(typeof(Idle));
        currentState.SetActive(true);
        DBAnimComponent.animation.Play(currentState.AnimName,currentState.LoopTimes);
        lastState = currentState;
    }

    void Update()
    {
        currentState.Update(this);
    }

    public void ChangeState<T>() where T : BaseState
    {
        // The old state is deactivated before the new one is created, so its listeners are removed
        // before the new state subscribes its own.
        currentState.SetActive(false);
        lastState = currentState;
        currentState = StateFactory.Create(typeof(T));  
        currentState.SetActive(true);
        this.DBAnimComponent.animation.FadeIn(currentState.AnimName,0.1f,currentState.LoopTimes,0,null);
    }
}
