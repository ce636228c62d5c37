/*
 * Keeps a BaseAttackable's fire particle: Awake finds the direct child named by fireParticle, so a
 * subclass that overrides Awake must call base.Awake.
 */
using UnityEngine;

public abstract class BaseVines : BaseAttackable
{
    public Transform myFireParticle;
    protected string fireParticle = "particle_ranshao";

    [Range(0f, 1f)]
    [Header("粒子点燃多少后开始播放粒子")]
    public float fireParticleProcess = .3f;

    public virtual void Awake()
    {
        GetFireParticle();
    }
    public bool IsBurning { get; protected set; }

    private void GetFireParticle()
    {
        myFireParticle = transform.Find(fireParticle);
    }
}
