/*
 * A gem door that opens when the player touches it while holding enough gems of its colour. On
 * collision, Yellow and Red doors ask ArchiveManager.GetSpecifyNumberGem for Total_Crystal_Num
 * pieces. Success runs StartOpenDoor; failure shows a tip, which is cleared when the player
 * leaves. Opening fires onOpenDoor, reveals the child objects, plays the animation, disables the
 * collider and freezes the hero for 3.5 seconds. The freeze runs through a DOTween sequence tagged
 * with this GameObject so OnDestroy can kill it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class StoneDoor : MonoBehaviour
{
    /// <summary>
    /// 开启宝石门需要的宝石数量
    /// </summary>
    public static int Total_Crystal_Num = 3;

    [Header("宝石门类型")]
    public StoneDoorType doorType;

    private StoneDoorState state;

    private Hero hero;

    public UnityEngine.Events.UnityAction onOpenDoor;

    private static TweenCallback au;

    public void Start()
    {
        Idle();

        hero = FindObjectOfType<Hero>();

        // The loop stops before index 0, so the first child keeps its state; the other children
        // stay hidden until OpenDoor.
        for (int i = transform.childCount - 1; i > 0; i--)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    private void Idle()
    {
        state = StoneDoorState.Closed;
    }

    public void OpenDoor()
    {
        for (int i = transform.childCount - 1; i > 0; i--)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }

        state = StoneDoorState.Opened;
        Animator anim = transform.GetComponent<Animator>();
        anim.enabled = true;
        anim.Play("door_open");
        // With the collider off, the player no longer collides with the door, so the open check
        // cannot run again.
        GetComponent<BoxCollider2D>().enabled = false;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.tag == "Player")
        {
            switch (doorType)
            {
                // None and any type not listed do nothing on contact.
                case StoneDoorType.None:
                    break;
                case StoneDoorType.Yellow:
                    if (ArchiveManager.GetSpecifyNumberGem(ThingManager.宝石类型.黄宝石, Total_Crystal_Num))
                    {
                        StartOpenDoor();
                    }
                    else
                    {
                        FindObjectOfType<HeroCtrlPanel>().ShowTipFade("宝石碎片不足！", true);
                    }
                    break;
                case StoneDoorType.Red:
                    if (ArchiveManager.GetSpecifyNumberGem(ThingManager.宝石类型.红宝石, Total_Crystal_Num))
                    {
                        StartOpenDoor();
                    }
                    else
                    {
                        FindObjectOfType<HeroCtrlPanel>().ShowTipFade("宝石碎片不足！", true);
                    }
                    break;
                default:
                    break;
            }
        }
    }

    private void StartOpenDoor()
    {
        // The Closed check means a door opens, and fires onOpenDoor, at most once.
        if (state == StoneDoorState.Closed)
        {
            if (onOpenDoor != null)
            {
                onOpenDoor();
            }
            Hero.Instance.FreezeAct(true);
            OpenDoor();
            Sequence seq = DOTween.Sequence();
            // The id ties the sequence to this GameObject, so DOTween.Kill in OnDestroy cancels a
            // pending unfreeze.
            seq.SetId(this.gameObject);
            seq.AppendInterval(3.5f).AppendCallback(() =>
            {
                Hero.Instance.FreezeAct(false);
            });
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.collider.tag == "Player")
        {
            FindObjectOfType<HeroCtrlPanel>().ShowTipFade(string.Empty, false);
        }
    }

    private void OnDestroy()
    {
        DOTween.Kill(gameObject);
    }
}
