/*
 * Base for panels: OnEnable calls Init only when param was set beforehand, as PanelManager does.
 */
using UnityEngine;

//抽象为child，外部派生类才能使用类的成员
public abstract class PanelBase : MonoBehaviour
{
    // 互相传参的对象
    public object param;

    //通过param是否有值来判断是否该初始化
    protected virtual void Init() { }
    
    //初始化工作，启用时会被执行
    protected virtual void OnEnable() {
        if (param != null) {
            Init();
        }
    }
}
