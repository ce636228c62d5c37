/// <summary>
/// Base animation state holding a clip name and loop count; Update does nothing unless overridden.
/// </summary>
public abstract class BaseState
{
    public string AnimName { get; protected set; }
    public int LoopTimes { get; protected set; }
    public bool IsActive { get; protected set; }

    public virtual void Update(AnimFSM fsm){}
    public virtual void SetActive(bool value){
        this.IsActive = value;
    }
}
