/*
 * Fades a particle system's start-color alpha and emission rate with DOTween. Each StartChange
 * tweens private float fields and raises a flag, and Update copies those fields to the particle
 * system while its flag is up. Each tween's OnComplete clears its flag. Only the color tween
 * invokes the end action, if one is set.
 */
using UnityEngine;
using DG.Tweening;
using System;
public class EffectControl : MonoBehaviour
{
    public EffectType myEffectType;
    private float fireColor;
    private float fireEmission;
    private bool startLoopSys;
    private bool startLoopEm;
    private ParticleSystem ps;
    private Action effectEndAct;
    /// <summary>
    /// Only the Particle type caches the ParticleSystem, and Update reads it whenever a flag is
    /// set, so StartChange needs that type.
    /// </summary>
    private void Awake()
    {
        switch (myEffectType)
        {
            case EffectType.Particle:
                ps = GetComponent<ParticleSystem>();
                startLoopSys = false;
                startLoopEm = false;
                break;
            default:
                break;
        }
    }
    public void StartChange( float target,float fireColorTime)
    {
        startLoopSys = true;
        // The tween starts from the current fireColor, which is 0 at first, so a target of 1 over
        // 2 seconds moves alpha from 0 to 1.
        DOTween.To(() => fireColor, x => fireColor = x, target, fireColorTime).OnComplete(() =>
        {
            startLoopSys = false;
            if(effectEndAct!=null)
            {
                effectEndAct();
            }
        });
    }
    public void StartChange(float target, float fireColorTime,float endEmission,float emissionTime)
    {
        startLoopSys = true;
        startLoopEm = true;
        DOTween.To(() => fireColor, x => fireColor = x, target, fireColorTime).OnComplete(() =>
        {
            startLoopSys = false;
            if (effectEndAct != null)
            {
                effectEndAct();
            }
        });
        // The emission flag clears on its own schedule and can outlast the end action fired by the
        // color tween.
        DOTween.To(() => fireEmission, x => fireEmission = x, endEmission, emissionTime).OnComplete(() =>
        {
            startLoopEm = false;
        });
    }
    private void Update()
    {
        if (startLoopSys)
        {
            // Keeps the existing RGB and replaces only the alpha with the tweened value.
            ps.startColor = new Color(ps.startColor.r, ps.startColor.g, ps.startColor.b, fireColor);
        }
        if(startLoopEm)
        {
            ps.emissionRate = fireEmission;
        }
    }
}
