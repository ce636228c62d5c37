/*
 * Shared input state that Hero reads each step, clearing each one-shot button after reading it.
 */
using UnityEngine;

/// <summary>
/// 输入控制器：触摸面板写入，主角每步读取
/// </summary>
public class InputController : MonoBehaviour
{
    public float XAxis;         //水平方向 -1 到 1
    public bool Jump;           //跳跃键按住
    public bool Attack;         //攻击键，读取后清除
    public bool Interaction;    //交互键，读取后清除
    public bool Get;            //获取键，读取后清除
}
