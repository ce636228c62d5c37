/*
 * Bobs a pickup while it is tagged Collectable. Collect kills that tween, so Collect needs Start
 * to have run on such an object. After Collect, FixedUpdate pulls the pickup to the collector,
 * then adds a component of the same concrete type to the hero and destroys the pickup. That copy's
 * Start, on an object tagged Player, runs the subclass's PlayerInit instead of bobbing.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public abstract class BaseHeroProp : MonoBehaviour, ICollectable
{
    protected Tweener idle;
    protected bool canFollowPlayer;
    protected Transform heroTF;
    protected float timer;

    [Header("漂浮幅度")]
    [SerializeField]
    protected float shakeLimit = .2f;
    [Header("浮动速度")]
    [SerializeField]
    protected float shakeSpeed = 1f;
    [Header("跟随人物时间")]
    [SerializeField]
    protected float followTime = .2f;
    [Header("跟随人物Lerp缩放比例")]
    [SerializeField]
    protected float lerpScale = .1f;

    public UnityAction onHeroGetProp;

    protected void Start()
    {
        switch (tag)
        {
            case "Collectable":
                idle = transform.DOMoveY(transform.position.y + shakeLimit, shakeSpeed).SetLoops(-1, LoopType.Yoyo);
                break;
            case "Player":
                PlayerInit();
                break;
            default:
                break;
        }

    }

    protected void FixedUpdate()
    {
        if (canFollowPlayer)
        {
            // Moves at most lerpScale units per physics step toward a point 0.9 above the
            // collector: a followTime of .2 at a 0.02 s step is 10 steps, so up to 1 unit in all.
            transform.position = Vector3.MoveTowards(transform.position, heroTF.transform.position + new Vector3(0, .9f, 0), lerpScale);
            timer += Time.fixedDeltaTime;
            if (timer >= followTime)
            {
                Hero.Instance.gameObject.AddComponent(GetType());
                // Destroy 要到帧末才生效，同一帧后面的物理步不能再交一次
                canFollowPlayer = false;
                Destroy(gameObject);
            }
        }
    }

    protected abstract void PlayerInit();

    public void Collect(CollectManager manager)
    {
        idle.Kill();
        heroTF = manager.transform;
        canFollowPlayer = true;
        onHeroGetProp?.Invoke();
    }
}
