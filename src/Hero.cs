/*
 * Drives the player character from an InputController. Update consumes the one-shot attack,
 * interaction and get presses and turns them into events. FixedUpdate sets horizontal velocity and
 * facing, starts pushing when the hero walks into a touched box, jumps once per press from the
 * ground and reports unplanned falls. Collision callbacks keep a contact count that decides
 * grounded and remember the touched box, and the push and jump checks read both. Damage lowers Hp,
 * and a timer made in Awake and advanced in Update refills it after non-lethal hits; other scripts
 * reach the hero through the lazily found Instance.
 */
using UnityEngine;

/// <summary>
/// 主角（挂在 Player 标签的物体上）：每步读取输入控制器，移动、跳跃、攻击、推箱子、交互，
/// 并管理血量；动画状态机通过 HERO_* 事件切换
/// </summary>
public class Hero : MonoBehaviour
{
    private static Hero instance;
    /// <summary>
    /// Found with FindObjectOfType on first use and cached; if no Hero is in the scene it returns
    /// null and searches again on every access.
    /// </summary>
    public static Hero Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<Hero>();
            }
            return instance;
        }
    }

    [Header("输入控制")]
    public InputController inputCtrller;
    [Header("攻击区域(Attack标签)")]
    public GameObject attackArea;
    [Header("击中粒子")]
    public ParticleSystem hitPar;
    [Header("能量粒子")]
    public ParticleSystem engeryPar;
    [Header("火种特效")]
    public GameObject firebrandEffect;

    [Header("移动速度")]
    [SerializeField] private float moveForce = 3f;
    [Header("推箱子速度")]
    [SerializeField] private float pushForce = 1.5f;
    [Header("起跳速度")]
    [SerializeField] private float jumpSpeed = 7f;
    [Header("回血等待时间(秒)")]
    [SerializeField] private float recoveryTime = 5f;
    [Header("血量上限")]
    public float HpUpLimit = 100;
    [Header("攻击力")]
    public float Aggressivity = 50;

    public Rigidbody2D RigidBody { get; private set; }
    public float Hp { get; private set; }
    public bool CanMove { get; set; }
    public bool CanJump { get; set; }
    public bool CanAttack { get; set; }
    public bool IsMoving { get; private set; }
    public bool IsAttacking { get; set; }
    public bool IsJumping { get; private set; }
    public bool IsFalling { get; set; }
    public bool IsFaceBox { get; private set; }
    public bool JumpFallEnd { get; set; }
    public bool grounded;       //站在碰撞体上
    public bool isOnCollider;   //接触着碰撞体
    /// <summary>
    /// Cleared only when FixedUpdate sees the jump key released, so holding the key gives one jump
    /// however long it stays down.
    /// </summary>
    public bool onceAddForce;   //这次按下跳跃键已经起跳

    /// <summary>
    /// Horizontal speed in use, switched between moveForce and pushForce by ChangeToMoveForce and
    /// ChangeToPushForce.
    /// </summary>
    private float currentForce;
    /// <summary>
    /// Number of colliders being touched; grounded and isOnCollider drop only when it returns to
    /// zero, so leaving one of two surfaces keeps the hero grounded.
    /// </summary>
    private int contactCount;
    /// <summary>
    /// The box last touched, cleared only when that same collider leaves.
    /// </summary>
    private Transform touchingBox;
    private Timer recoveryTimer;

    void Awake()
    {
        RigidBody = GetComponent<Rigidbody2D>();
        Hp = HpUpLimit;
        currentForce = moveForce;
        CanMove = CanJump = CanAttack = true;
        // The timer exists from Awake on, so Update and Damage can use it; RecoveryHp is its
        // callback.
        recoveryTimer = new Timer(recoveryTime, RecoveryHp);
        EventCenter.AddListener(EventType.HERO_ATTACK, OnAttack);
    }

    void OnDestroy()
    {
        EventCenter.RemoveListener(EventType.HERO_ATTACK, OnAttack);
    }

    void Update()
    {
        recoveryTimer.Update(Time.deltaTime);

        // 攻击、交互、获取键按一次只读一次
        if (inputCtrller.Attack)
        {
            // Clearing the flag consumes the press, so one tap gives at most one attack attempt
            // even when the attack is refused.
            inputCtrller.Attack = false;
            if (CanAttack && !IsAttacking)
            {
                IsAttacking = true;
                // IsAttacking is already true while HERO_ATTACK_START is handled, and is then
                // reset from the state the animation machine ends up in.
                EventCenter.Broadcast(EventType.HERO_ATTACK_START);
                // 当前状态不接受攻击（如空中）时不算在攻击
                IsAttacking = AnimFSM.Instance.currentState is Attack;
            }
        }
        if (inputCtrller.Interaction)
        {
            inputCtrller.Interaction = false;
            EventCenter.Broadcast(EventType.CHECK_INTERACTION);
        }
        if (inputCtrller.Get)
        {
            inputCtrller.Get = false;
            EventCenter.Broadcast(EventType.CHECK_GET);
        }
    }

    void FixedUpdate()
    {
        // XAxis runs from -1 to 1, so velocity x is a share of the speed: x = 0.5 with moveForce 3
        // gives 1.5, and with pushForce 1.5 gives 0.75.
        float x = inputCtrller.XAxis;
        IsMoving = x != 0;
        if (CanMove)
        {
            RigidBody.velocity = new Vector2(x * currentForce, RigidBody.velocity.y);
            if (x != 0)
            {
                Vector3 scale = transform.localScale;
                // Keeps the scale's size and takes only its sign from x, so x = -0.3 faces left at
                // full size; x = 0 leaves the facing as it was.
                transform.localScale = new Vector3(Mathf.Abs(scale.x) * Mathf.Sign(x), scale.y, scale.z);
            }
        }
        else
        {
            // Vertical velocity is kept, so a frozen hero still falls.
            RigidBody.velocity = new Vector2(0, RigidBody.velocity.y);
        }

        // 朝着接触的箱子走就是推箱子
        if (touchingBox != null && IsMoving && (touchingBox.position.x - transform.position.x) * x > 0)
        {
            // Pushing needs the box and the input on the same side: with the box at x = 5 and the
            // hero at 4, x = 1 gives (5 - 4) * 1 > 0 and pushes, while x = -1 gives -1 and does
            // not. HERO_PUSH goes out on every physics step while this holds, and HERO_PUSH_CANCEL
            // goes out once when it stops.
            IsFaceBox = true;
            EventCenter.Broadcast(EventType.HERO_PUSH);
        }
        else if (IsFaceBox)
        {
            IsFaceBox = false;
            EventCenter.Broadcast(EventType.HERO_PUSH_CANCEL);
        }

        if (inputCtrller.Jump)
        {
            // A hero pushing a box cannot jump, and onceAddForce keeps a held key from jumping
            // again on landing.
            if (CanJump && grounded && !onceAddForce && !IsFaceBox)
            {
                onceAddForce = true;
                // grounded is dropped at once, so the next step cannot jump again before the
                // contact ends.
                grounded = false;
                IsJumping = true;
                // Sets the upward speed outright, replacing any fall speed, so the jump does not
                // depend on mass or earlier vertical motion.
                RigidBody.velocity = new Vector2(RigidBody.velocity.x, jumpSpeed);
                EventCenter.Broadcast(EventType.HERO_JUMP);
            }
        }
        else
        {
            // Releasing the key re-arms the jump.
            onceAddForce = false;
        }

        // 没有起跳却在空中下落
        if (!grounded && !IsJumping && !IsFalling && RigidBody.velocity.y < 0)
        {
            // Fires when the hero leaves a surface without jumping, for example by walking off a
            // ledge. This class never sets IsFalling, so the event repeats each step until
            // something outside sets it.
            EventCenter.Broadcast(EventType.HERO_FALL);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        contactCount++;
        // Any collision, from any side, counts as ground and ends the jump.
        isOnCollider = grounded = true;
        IsJumping = false;
        if (collision.gameObject.tag == TagManager.BOX)
        {
            touchingBox = collision.transform;
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        // The guard keeps the count from going below zero when exits outnumber enters.
        if (contactCount > 0)
        {
            contactCount--;
        }
        if (contactCount == 0)
        {
            isOnCollider = grounded = false;
        }
        // A second box touched later replaces touchingBox on enter, and leaving the first box then
        // does not clear it.
        if (collision.transform == touchingBox)
        {
            touchingBox = null;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Hands the hero's own collider to any ITrigger on the other object; exit does the same
        // through NonTriggering.
        ITrigger trigger = collision.GetComponent<ITrigger>();
        if (trigger != null)
        {
            trigger.Triggering(GetComponent<Collider2D>());
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        ITrigger trigger = collision.GetComponent<ITrigger>();
        if (trigger != null)
        {
            trigger.NonTriggering(GetComponent<Collider2D>());
        }
    }

    /// <summary>
    /// 受到伤害：血量归零时死亡，否则受伤，一段时间没再受伤后回满血
    /// </summary>
    public void Damage(float damage)
    {
        // A dead hero takes no more damage.
        if (Hp <= 0)
        {
            return;
        }
        // Clamped to 0..HpUpLimit: Hp 30 with damage 50 gives 0 and death, and a negative damage
        // heals, so Hp 90 with -20 gives 100.
        Hp = Mathf.Clamp(Hp - damage, 0, HpUpLimit);
        if (Hp == 0)
        {
            // Stopping the timer keeps a dead hero from being refilled.
            recoveryTimer.Stop();
            EventCenter.Broadcast(EventType.HERO_DEAD);
            EventCenter.Broadcast(EventType.AUDIO_GAME_OVER);
        }
        else
        {
            recoveryTimer.Restart();
            EventCenter.Broadcast(EventType.HERO_HURT);
        }
    }

    void RecoveryHp()
    {
        // Recovery refills to the limit at once rather than step by step.
        Hp = HpUpLimit;
        EventCenter.Broadcast(EventType.HERO_RECOVERY_HP);
    }

    /// <summary>
    /// 攻击动画的 fire 帧：打开攻击区域
    /// </summary>
    void OnAttack()
    {
        // This class only opens the area; closing it is left to callers of
        // SetAttackAreaEnable(false).
        SetAttackAreaEnable(true);
    }

    public void SetAttackAreaEnable(bool value)
    {
        attackArea.SetActive(value);
    }

    public void PlayHitPar()
    {
        // The object is activated first, because a particle system on an inactive object does not
        // play.
        hitPar.gameObject.SetActive(true);
        hitPar.Play();
    }

    public void PlayEngeryPar()
    {
        engeryPar.gameObject.SetActive(true);
        engeryPar.Play();
        EventCenter.Broadcast(EventType.AUDIO_ENGERY_GET);
    }

    public void AddFirebrandEffect()
    {
        firebrandEffect.SetActive(true);
    }

    /// <summary>
    /// 锁定或解锁操作
    /// </summary>
    public void FreezeAct(bool isFreeze)
    {
        // Unfreezing sets all three flags back to true, whatever they were before the freeze.
        CanMove = CanJump = CanAttack = !isFreeze;
        if (isFreeze)
        {
            RigidBody.velocity = new Vector2(0, RigidBody.velocity.y);
        }
    }

    public void ChangeToPushForce()
    {
        currentForce = pushForce;
    }

    public void ChangeToMoveForce()
    {
        currentForce = moveForce;
    }
}
