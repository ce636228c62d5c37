/*
 * Diving bat enemy. Attack fixes a target at the hero's current height and Update chases it;
 * within 1 unit the chase turns into a 50-unit fly-past, and only then can the bat be hurt.
 * Touching the hero through StartDamage hurts the hero and switches to a slow drift out. Leaving
 * the camera view destroys the parent object. Hp reaching 0 plays the dead animation, whose
 * completion destroys the parent and raises onDestory.
 */
using UnityEngine;
using DG.Tweening;
using DragonBones;

public class Bat : BaseAttackable, IDamage
{
    [Header("初始血量")]
    [SerializeField]
    public float defaultHp = 50;
    [Header("伤害")]
    [SerializeField]
    private float damage = 50;
    [Header("追击速度")]
    [SerializeField]
    private float lerpScale = .5f;
    private bool attack;
    public float Hp { get; private set; }
    public Vector3 movePos = Vector3.zero;
    public delegate void OnDestory();
    public OnDestory onDestory;
    public UnityArmatureComponent dbAnimCom;
    private bool startMoveOut;
    private Vector3 exitPos;
    private bool reachedHeroHeight;
    private bool canDead;
    private void Awake()
    {
        Hp = defaultHp;
    }

    bool isRendering;
    private void Update()
    {
        if (attack)
        {
            if (!reachedHeroHeight)
            {
                FaceToHero();
                if (Vector3.Distance(transform.position, movePos) < 1)
                {
                    reachedHeroHeight = true;
                    canDead = true;
                    // Continues 50 units the way the bat faces: scale x 1 (bat right of the hero)
                    // gives x - 50, and scale x -1 gives x + 50.
                    exitPos = new Vector3(transform.position.x + (-transform.localScale.x) * 50f, transform.position.y, transform.position.z);
                }
                else
                {
                    // Each frame starts a tween whose duration scales with the distance left: 6
                    // units at a lerpScale of .5 take 3 s.
                    transform.DOMove(movePos, Vector3.Distance(transform.position, movePos) * lerpScale);
                }
            }
            else
            {
                transform.DOMove(exitPos, Vector3.Distance(transform.position, exitPos) * lerpScale);
            }
        }
        else if (startMoveOut)
        {
            // After hitting the hero, the bat drifts along its facing direction at lerpScale units
            // per second.
            transform.Translate(-transform.localScale.x * Vector3.right * lerpScale * Time.deltaTime);
        }

        // This check runs every frame, including while the bat is dying.
        if (!IsInView(transform.position))
        {
            Destroy(transform.parent.gameObject);
            Damage(Hero.Instance.Aggressivity);
        }
    }

    private void OnWillRenderObject()
    {
        curtTime = Time.time;
    }
    float curtTime;
    float lastTime;
    public bool IsInView(Vector3 worldPos)
    {
        UnityEngine.Transform camTransform = Camera.main.transform;
        // Viewport coordinates run from 0 to 1 across the visible area, so a point at (1.2, 0.5)
        // is off to the right and returns false.
        Vector2 viewPos = Camera.main.WorldToViewportPoint(worldPos);
        Vector3 dir = (worldPos - camTransform.position).normalized;
        float dot = Vector3.Dot(camTransform.forward, dir);        //判断物体是否在相机前面
        if (dot > 0 && viewPos.x >= 0 && viewPos.x <= 1 && viewPos.y >= 0 && viewPos.y <= 1)
            return true;
        else
            return false;
    }

    private void FaceToHero()
    {
        if (transform.position.x - Hero.Instance.transform.position.x > 0)
        {
            if (transform.localScale.x != 1)
            {
                transform.localScale = Vector3.one;
            }
        }
        else if (transform.position.x - Hero.Instance.transform.position.x < 0)
        {
            if (transform.localScale.x != -1)
            {
                transform.localScale = new Vector3(-1, 1, 1);
            }
        }
    }

    protected override void OnHeroAttack()
    {
        // The bat can only be hurt once its dive has reached the hero's height, and not again while
        // it dies.
        if (canDead && Hp > 0)
        {
            Hero.Instance.PlayHitPar();
            Damage(Hero.Instance.Aggressivity);
        }
    }

    private void Damage(float damage)
    {
        // Clamped so Hp never drops below 0 or exceeds defaultHp: 50 Hp taking a 30 hit gives 20,
        // and a second hit gives 0 rather than -10.
        Hp = Mathf.Clamp(Hp - damage, 0, defaultHp);
        if (Hp == 0)
        {
            // The dead animation plays once and OnDeadAnimCompleted finishes the death; clearing
            // attack stops the chase.
            dbAnimCom.AddDBEventListener(DragonBones.EventObject.COMPLETE, OnDeadAnimCompleted);
            dbAnimCom.animation.FadeIn("dead", .2f, 1);
            attack = false;
        }
    }

    private void OnDeadAnimCompleted(string type, EventObject eventObject)
    {
        dbAnimCom.RemoveDBEventListener(DragonBones.EventObject.COMPLETE, OnDeadAnimCompleted);
        transform.parent.gameObject.SetActive(false);
        Destroy(transform.parent.gameObject);
        onDestory?.Invoke();
    }

    public void Attack()
    {
        attack = true;
        // The hero's height is read once here, so the dive does not follow the hero's later
        // movement.
        movePos = new Vector3(transform.position.x, Hero.Instance.transform.position.y, transform.position.z);
    }

    public void StartDamage(DamageManager manager)
    {
        Hero.Instance.Damage(damage);
        startMoveOut = true;
        attack = false;
    }
    public void ContinuedDamage(DamageManager manager) { }
    public void StopDamage(DamageManager manager) { }
}
