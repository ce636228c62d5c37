/*
 * Same burn sequence as Vines, but drawn by a MeshRenderer on the first child and with a
 * UnityAction callback. Attacking a block whose grandparent has a Room1 component also sets
 * GameMainData.areadyShowedFirstBubble. BaseRoom's save then copies that flag into game data.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 藤块
/// </summary>
public class VinesBlock : BaseVines
{
    public UnityAction onDestroyByHero;

#region 属性

    [Header("燃尽时间(秒)")]
    [SerializeField] private float burnTime = 0.8f;
    [Header("计算周期(秒)")]
    [SerializeField] private float caculateInterval = 0.04f;
    [Header("燃烧比例大于此进度后隐藏")]
    [SerializeField] private float deactiveProgress = 0.5f;

    private float unitProgress;

    private MeshRenderer renderer;

    private float progress;

    private const string PROGRESS_NAME = "_Progress";
#endregion

    public override void Awake()
    {
        base.Awake();

        // Needs a MeshRenderer on child 0. Accessing .material gives this renderer its own
        // material instance, so _Progress changes affect only this block.
        renderer = transform.GetChild(0).GetComponent<MeshRenderer>();
        // 0.04/0.8 = 0.05 progress per tick with the defaults.
        unitProgress = caculateInterval / burnTime;
        progress = 1;
        renderer.material.SetFloat(PROGRESS_NAME, progress);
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
            // Looks two levels up, so the block must have a parent and a grandparent.
            if (transform.parent.parent.GetComponent<Room1>() != null)
            {
                GameMainData.areadyShowedFirstBubble = true;
            }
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
            // The fire particle appears once the burned fraction 1 - progress exceeds
            // fireParticleProcess.
            if(1 - progress > fireParticleProcess) {
                myFireParticle.gameObject.SetActive(true);
            }
            renderer.material.SetFloat(PROGRESS_NAME, progress);
            
            // Deactivating stops this coroutine, and Destroy removes the object at the end of the
            // frame.
            if(progress <= deactiveProgress){
                this.gameObject.SetActive(false);
                Destroy(this.gameObject);
            }
        }
    }
}
