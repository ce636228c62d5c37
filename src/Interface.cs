using UnityEngine;

/// <summary>
/// 交互物体接口（为英雄提供交互选项并自行处理交互）
/// </summary>
public interface IInteractive
{
    /// <summary>
    /// 能否被交互
    /// </summary>
    /// <returns></returns>
    bool CanInteract(InteractionManager manager);
    /// <summary>
    /// 交互操作
    /// </summary>
    void Interact(InteractionManager manager);
    /// <summary>
    /// 持续交互操作
    /// </summary>
    /// <param name="manager"></param>
    void ContinuedInteract(InteractionManager manager);
    /// <summary>
    /// 关闭交互操作
    /// </summary>
    void NonInteract(InteractionManager manager);

}
/// <summary>
/// 点火交互接口
/// </summary>
public interface IInteractiveFire
{
    /// <summary>
    /// 能否被交互
    /// </summary>
    /// <returns></returns>
    bool CanInteract(InteractionFireManager manager);
    /// <summary>
    /// 交互操作
    /// </summary>
    void Interact(InteractionFireManager manager);
    /// <summary>
    ///  持续交互操作
    /// </summary>
    /// <param name="manager"></param>
    void ContinuedInteract(InteractionFireManager manager);
    /// <summary>
    /// 关闭交互操作
    /// </summary>
    void NonInteract(InteractionFireManager manager);
}

/// <summary>
/// 触发器接口
/// </summary>
public interface ITrigger
{
    /// <summary>
    /// 进入范围
    /// </summary>
    /// <param name="collision"></param>
    void Triggering(Collider2D collision);
    /// <summary>
    /// 离开范围
    /// </summary>
    /// <param name="collision"></param>
    void NonTriggering(Collider2D collision);
}

/// <summary>
/// 收集物体接口
/// </summary>
public interface ICollectable
{
    /// <summary>
    /// 开始收集
    /// </summary>
    void Collect(CollectManager manager);
}
/// <summary>
/// 受伤物体接口
/// </summary>
public interface IDamage
{
    /// <summary>
    /// 开始受伤效果
    /// </summary>
    /// <param name="manager"></param>
    void StartDamage(DamageManager manager);
    /// <summary>
    /// 持续受伤效果
    /// </summary>
    /// <param name="manager"></param>
    void ContinuedDamage(DamageManager manager);
    /// <summary>
    /// 结束受伤效果
    /// </summary>
    /// <param name="manager"></param>
    void StopDamage(DamageManager manager);
}
/// <summary>
/// 可被获取的接口
/// </summary>
public interface IGet
{
    /// <summary>
    /// Follows the same check, start, continue and stop pattern as IInteractive.
    /// </summary>
    bool CanGet(GetManager manager);
    void Get(GetManager manager);
    void ContinuedGet(GetManager manager);
    void NonGet(GetManager manager);
}
