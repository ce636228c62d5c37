/*
 * Burnable vines built on BaseVines. When the hero attacks and CanBeAttack holds, OnHeroAttack
 * starts the Burn coroutine. Burn notifies onDestroyByHero, then lowers the shader's _Progress
 * from 1 every caculateInterval seconds. The fire particle appears once enough has burned, and the
 * object is destroyed at deactiveProgress.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class Vines : BaseVines
{
    public delegate void OnDestroyByHero();
    public OnDestroyByHero onDestroyByHero;

#region 属性

    [Header("燃尽时间(秒)")]
    [SerializeField] private float burnTime = 0.8f;
    [Header("计算周期(秒)")]
    [SerializeField] private float caculateInterval = 0.04f;
    [Header("燃烧比例大于此进度后隐藏")]
    [SerializeField] private float deactiveProgress = 0.5f;

    private float unitProgress;

    private SpriteRenderer spriteRenderer;
    private float progress;

    private const string PROGRESS_NAME = "_Progress";
#endregion
    
    public override void Awake()
    {
        base.Awake();

        spriteRenderer = GetComponent<SpriteRenderer>();
        // Step per tick, sized so a full 1-to-0 burn would take burnTime: 0.04/0.8 = 0.05, or 20
        // ticks.
        unitProgress = caculateInterval / burnTime;
        progress = 1;
        // The shader starts at progress 1, fully unburned.
        spriteRenderer.material.SetFloat(PROGRESS_NAME, progress);
        IsBurning = false;
    }

    void OnDestroy()
    {
    }

    protected override void OnHeroAttack()
    {
        if (CanBeAttack)
        {
            IsBurning = true;
            EventCenter.Broadcast(EventType.BUBBLE_HIDE);
            StartCoroutine("Burn");
        }
    }

    IEnumerator Burn()
    {
        EventCenter.Broadcast(EventType.AUDIO_VINES_BURN);
        if (onDestroyByHero != null)
        {
            onDestroyByHero();
        }
        while (true)
        {
            yield return new WaitForSeconds(caculateInterval);

            progress = Mathf.Clamp(progress - unitProgress, 0, 1);
            // The burned fraction is 1 - progress; the fire particle shows once it passes
            // fireParticleProcess.
            if(1 - progress > fireParticleProcess) {
                myFireParticle.gameObject.SetActive(true);
            }

            spriteRenderer.material.SetFloat(PROGRESS_NAME, progress);
            
            // With the defaults, progress falls 1, 0.95, … and reaches 0.5 after about 10 ticks
            // (about 0.4 s). Deactivating stops this coroutine, so the endless loop ends here.
            if(progress <= deactiveProgress){
                this.gameObject.SetActive(false);
                Destroy(this.gameObject);
            }
        }
    }
}
