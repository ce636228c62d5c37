/*
 * Damage zone. StartDamage launches a coroutine that damages the hero at once and again every
 * interval seconds until StopDamage stops it. The stored coroutine reference keeps a second loop
 * from starting while one runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 荆棘
/// </summary>
public class Thorns : MonoBehaviour, IDamage
{
    private IEnumerator coroutine;
    #region 变量
    [Header("单次伤害")]
    [SerializeField] private float damage = 50;
    [Header("伤害间隔(秒)")]
    [SerializeField] private float interval = 3; 
    #endregion 
    public void StartDamage(DamageManager manager)
    {
        if (coroutine == null)
        {
            coroutine = Damage();
            StartCoroutine(coroutine);
        }
    }

    public void ContinuedDamage(DamageManager manager)
    {

    }

    public void StopDamage(DamageManager manager)
    {
        if(coroutine != null)
        {
            StopCoroutine(coroutine);
            // Clearing the reference lets a later StartDamage begin a fresh loop.
            coroutine = null;
        }
    }

    /// <summary>
    /// 伤害间隔
    /// </summary>
    IEnumerator Damage()
    {
        while(true)
        {
            Hero.Instance.Damage(damage);
            // With the defaults, the hero takes 50 damage at start, then 50 every 3 seconds.
            yield return new WaitForSeconds(interval);
        }
    }
}
