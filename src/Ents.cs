/*
 * Patrolling enemy driven by a DragonBones armature. It plays a born animation while sliding
 * vertically to the first patrol point's height, then walks between patrol points. A child trigger
 * with MonsterPatrolCheck, built in Start, sets isChasing when the hero enters its scout box.
 * FixedUpdate then attacks within attackRange, or drops the chase beyond chaseDistance or outside
 * the first two patrol points. Hero attacks lower Hp, and at zero the death animation plays and
 * the parent object is destroyed when it ends. canMove stays false until the born animation
 * completes and is cleared while attacking and when dead.
 */
using UnityEngine;
using DragonBones;
using UnityEngine.Events;

public class Ents : MonoBehaviour
{
    [Header("巡逻点")]
    [SerializeField] private Transform[] patrolPoints;
    public GameObject dieParGo;
    #region 变量
    [Header("初始血量")]
    [SerializeField] private float defaultHp = 50;

    [Header("正向侦察距离")]
    [SerializeField] private float scoutRange = 2;

    [Header("追击极限距离")]
    [SerializeField] private float chaseDistance = 5;

    [Header("攻击范围")]
    [SerializeField] private float attackRange = 1.5f;

    [Header("攻击伤害值")]
    [SerializeField] private float attackDamage = 50;

    [Header("触碰伤害值")]
    [SerializeField] private float touchDamage = 50;

    [Header("移动速度")]
    [SerializeField] private float moveSpeed = 0.6f;

    private int currentPartolPointsIndex;       // 当前巡逻点索引值
    private bool canMove; // 能否移动
    public float Hp { get; private set; } // 血量
    public bool isChasing; // 追击中 
    private string diedParticleName = "particle_ranshao"; // 死亡粒子节点名称
    private UnityArmatureComponent dbAnimCom;
    private bool canDamage; // 能否造成伤害
    /// <summary>
    /// Set once the entity reaches the y of patrolPoints[0]; this is separate from canMove, which
    /// the born animation's completion sets.
    /// </summary>
    private bool isBornComplete;
    private bool isListenerAdded;
    #endregion

    #region 事件
    public UnityAction<bool> onStatusChange; // 状态改变事件
    #endregion

    private void Awake()
    {
        dbAnimCom = GetComponent<UnityArmatureComponent>();
        Hp = defaultHp;
        // Needs a child named by diedParticleName, since Find's result is dereferenced directly.
        dieParGo = transform.Find(diedParticleName).gameObject;
    }

    private void Start()
    {
        // Needs at least one patrol point; the chase bounds in FixedUpdate also read
        // patrolPoints[1], so two are needed for chasing.
        FaceToPoint(transform, patrolPoints[0]);
        dbAnimCom.animation.Play("born", 1);
        // OnBornComplete removes this listener, so later COMPLETE events from attack or dead
        // animations don't rerun it.
        dbAnimCom.AddDBEventListener(EventObject.COMPLETE, OnBornComplete);// 出生动画完成
        AddAttackListener(); // 监听攻击玩家事件

        // 创建站位检测区域
        GameObject checkHitArea = new GameObject("checkHitArea");
        checkHitArea.AddComponent<MonsterPatrolCheck>();
        checkHitArea.transform.SetParent(transform);
        checkHitArea.transform.localPosition = Vector3.zero;
        BoxCollider2D bc = checkHitArea.AddComponent<BoxCollider2D>();
        bc.isTrigger = true;
        // The box is scoutRange wide and 0.5 tall. An offset of -scoutRange/2 puts it wholly on
        // local negative x: scoutRange 2 gives size (2,0.5) and offset (-1,0.25), covering local x
        // from -2 to 0. FaceToPoint flips localScale.x, so the box stays on the facing side.
        bc.size = new Vector2(scoutRange, 0.5f);
        bc.offset = new Vector2(scoutRange / -2, 0.25f);

        // Listeners attached before Start are told the entity is alive; Damage sends false at
        // death.
        onStatusChange?.Invoke(true);
    }

    private void FixedUpdate()
    {
        if (!isBornComplete)
        {
            // The exact comparison works because MoveTowards lands on the target y once the
            // remaining gap is within the 0.1 step.
            if (transform.position.y == patrolPoints[0].position.y)
            {
                isBornComplete = true;
            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, patrolPoints[0].position.y, transform.position.z), 0.1f);
            }
        }
        if (canMove)
        {
            FaceToPoint(transform, patrolPoints[currentPartolPointsIndex]);
            // Moves at moveSpeed units per second. MoveTowards snaps onto the point when it is
            // within one step, which lets the equality below succeed.
            transform.position = Vector3.MoveTowards(transform.position, patrolPoints[currentPartolPointsIndex].position, moveSpeed * Time.fixedDeltaTime);
            if (transform.position == patrolPoints[currentPartolPointsIndex].position)
            {
                // Wraps the index; with two points it cycles 0, 1, 0.
                currentPartolPointsIndex = ++currentPartolPointsIndex % patrolPoints.Length;
            }

            // Movement still follows the patrol points while chasing; this block only chooses
            // between attacking and dropping the chase.
            if (isChasing)  // 追击
            {
                // Only horizontal distance is checked here; OnAttack later checks the full 2D
                // distance. Attack clears canMove, so this block pauses until OnAttackComplete,
                // and no second attack starts meanwhile.
                if (Mathf.Abs(transform.position.x - Hero.Instance.transform.position.x) < attackRange && Hero.Instance.Hp != 0) // 攻击
                {
                    Attack();
                }
                else if (Mathf.Abs(transform.position.x - Hero.Instance.transform.position.x) > chaseDistance 
                    || Hero.Instance.transform.position.x < patrolPoints[0].position.x || Hero.Instance.transform.position.x > patrolPoints[1].position.x
                    || Hero.Instance.Hp == 0) // 停止追击
                {
                    // The chase ends when the hero is beyond chaseDistance horizontally, leaves
                    // the x range from patrolPoints[0] to patrolPoints[1], or has zero Hp.
                    isChasing = false;
                }
            }
        }
    }

    /// <summary>
    /// 出生动画完成
    /// </summary>
    private void OnBornComplete(string type, EventObject eventObject)
    {
        dbAnimCom.RemoveDBEventListener(EventObject.COMPLETE, OnBornComplete);
        // Movement and damage start only after the born animation.
        canMove = canDamage = true;
        // A play count of 0 loops the move animation, unlike the single plays of born, attack and
        // dead.
        dbAnimCom.animation.FadeIn("move", 0.2f, 0);
    }

    /// <summary>
    /// 监听攻击玩家事件
    /// </summary>
    private void AddAttackListener()
    {
        if (!isListenerAdded)
        {
            isListenerAdded = true;
        }
    }

    private void RemoveAttackListener()
    {
        if (isListenerAdded)
        {
            isListenerAdded = false;
        }
    }

    private void OnDestroy()
    {
        RemoveAttackListener();
    }

    /// <summary>
    /// 承受伤害
    /// </summary>
    /// <param name="damage">伤害值</param>
    private void Damage(float damage)
    {
        // Clamping keeps Hp in 0..defaultHp, so overkill lands exactly on 0 for the check below;
        // Hp 30 hit for 50 gives 0.
        Hp = Mathf.Clamp(Hp - damage, 0, defaultHp);
        if (Hp == 0)
        {
            EventCenter.Broadcast(EventType.AUDIO_ENTS_DEAD);
            RemoveAttackListener();
            // Removing the CapsuleCollider2D on this object stops further collisions with it while
            // the death animation plays.
            Destroy(GetComponent<CapsuleCollider2D>());
            dbAnimCom.animation.FadeIn("dead", 0.2f, 1);
            dieParGo.SetActive(true);
            dbAnimCom.AddDBEventListener(EventObject.COMPLETE, OnDeadAnimCompleted);
            canMove = canDamage = false;
            onStatusChange?.Invoke(false);
        }
    }

    private void OnDeadAnimCompleted(string type, EventObject eventObject)
    {
        dbAnimCom.RemoveDBEventListener(EventObject.COMPLETE, OnDeadAnimCompleted);
        // Removes the whole parent, so the entity must sit under a container object. Deactivating
        // first hides it at once, because Destroy only takes effect at the end of the frame.
        transform.parent.gameObject.SetActive(false);
        Destroy(transform.parent.gameObject);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == TagManager.PLAYER)
        {
            Hero.Instance.Damage(touchDamage);
        }
        else if (collision.gameObject.tag == TagManager.BOX)
        {
            // A box counts only when it is higher than the entity and lies on its facing side.
            // With scale x 1 (facing negative x), (self.x - box.x) > 0 means the box is to the
            // left, ahead. The entity then drops the chase. If the current patrol target also lies
            // ahead, it advances to the next point and turns away.
            if (transform.position.y < collision.transform.position.y && 
                (transform.position.x - collision.transform.position.x) * transform.localScale.x > 0)
            {
                isChasing = false;
                if ((transform.position.x - patrolPoints[currentPartolPointsIndex].position.x) * transform.localScale.x > 0)
                {
                    currentPartolPointsIndex = ++currentPartolPointsIndex % patrolPoints.Length;
                }
            }
        }
    }

    /// <summary>
    /// 碰撞箱2d
    /// </summary>
    /// <param name="collision">主动碰撞2d盒子</param>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Hits count only while the hero is attacking and this entity is alive, so a dying entity
        // ignores further hits.
        if (collision.tag == TagManager.ATTACK && Hero.Instance.IsAttacking && Hp > 0) // 受击盒子
        {
            Hero.Instance.PlayHitPar(); // 击中敌人
            Damage(Hero.Instance.Aggressivity);
        }
    }

    #region 攻击主角
    /// <summary>
    /// 攻击主角
    /// </summary>
    private void Attack()
    {
        canMove = false;
        // Plays once; the attack animation's frame event named "attack" is the moment of the hit.
        dbAnimCom.animation.FadeIn("attack", 0.2f, 1);
        dbAnimCom.AddDBEventListener(EventObject.FRAME_EVENT, OnAttack);
        dbAnimCom.AddDBEventListener(EventObject.COMPLETE, OnAttackComplete);
    }

    private void OnAttack(string type, EventObject eventObject)
    {
        // Compares squared distances: attackRange 1.5 accepts a squared distance below 2.25. The
        // difference is converted to Vector2, so z is ignored.
        if (eventObject.name == "attack" && Vector2.SqrMagnitude(transform.position - Hero.Instance.transform.position) < Mathf.Pow(attackRange, 2)) // 受击判定
        {
            Hero.Instance.Damage(attackDamage);
        }
        // Removed after the first frame event received, so each Attack call deals damage at most
        // once.
        dbAnimCom.RemoveDBEventListener(EventObject.FRAME_EVENT, OnAttack);
    }

    private void OnAttackComplete(string type, EventObject eventObject)
    {
        // Restores movement, which lets FixedUpdate resume patrolling and chasing.
        canMove = true;
        dbAnimCom.animation.FadeIn("move", 0.2f, 0);
        dbAnimCom.RemoveDBEventListener(EventObject.COMPLETE, OnAttackComplete);
    }
    #endregion

    /// <summary>
    /// 转向
    /// </summary>
    private void FaceToPoint(Transform self, Transform target)
    {
        // localScale.x 1 faces negative x (target at or left of self), and -1 faces positive x.
        // The inequality checks skip writes when the scale is already correct.
        if (self.position.x - target.position.x >= 0 && transform.localScale != Vector3.one)
        {
            transform.localScale = Vector3.one;
        }
        else if (self.position.x - target.position.x < 0 && transform.localScale != new Vector3(-1, 1, 1))
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
    }
}
