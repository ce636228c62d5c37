/*
 * Each trigger collider tagged Collectable is passed to its ICollectable component's Collect, with
 * this manager as the argument, and colliders without that component are skipped.
 */
using UnityEngine;


/// <summary>
/// 物体收集管理器，继续管理器，需要脚本挂载到角色未第一个子物体（0）号位置
/// </summary>
public class CollectManager : MonoBehaviour
{
    /// <summary>
    /// 收集事件
    /// </summary>
    /// <param name="prop"></param>
    void Collect(ICollectable prop)
    {
        if (prop == null)
        {
            return;
        }

        prop.Collect(this);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Collectable")
        {
            ICollectable collectable = collision.GetComponent<ICollectable>();
            Collect(collectable);
        }
    }

}
