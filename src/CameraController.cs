/*
 * Moves the camera. Normally it eases toward the hero each frame; when a PLAY_FRESCO event
 * arrives, it tours the event's list of points instead. The tour is a chain of DOTween moves, each
 * of whose completion starts Wait. Wait then tweens to the next point or, after the last one,
 * restores following and unfreezes the hero. MoveOfficeDoor is a separate path that pauses
 * following, waits, then tweens to a given position. The FollowHero, isStartFresco and isClickDoor
 * flags decide which branch Update takes.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class CameraController : MonoBehaviour
{
    private Hero hero;
    private Transform heroTF;
    private Room room;
    public bool FollowHero;

    private bool isStartFresco;

    /// <summary>
    /// 移动速度
    /// </summary>
    [Header("摄像机移动速度"), Range(0f, 1.0f), SerializeField]
    private float speed = 0.1f;

    private bool isClickDoor;//当办公室门的时候

    private CameraMovePros[] curMovePros;
    private IEnumerator moveProsEnum;
    private ShowMsgPanel msgPanel;

    private void Start()
    {
        hero = FindObjectOfType<Hero>();
        heroTF = hero.transform;
        room = FindObjectOfType<Room>();

        FollowHero = true;

        InitListener();
    }

    private void InitListener()
    {
        EventCenter.AddListener<FrescoProperty>(EventType.PLAY_FRESCO, StartPlayFresco);
    }

    /// <summary>
    /// 播放壁画
    /// </summary>
    private void StartPlayFresco(FrescoProperty property)
    {
        if (property.myPros.Length == 0)
            return;

        // With following off, Update calls CameraMove on the next frame.
        FollowHero = false;

        for (int i = 0; i < property.myPros.Length; i++)
        {
            // Ids are numbered from 1, so the last point's id equals the array length. Wait uses
            // that to detect the end, and GetUnUsedNext treats id 0 as "nothing read yet".
            property.myPros[i].id = i + 1;
        }

        moveProsEnum = property.myPros.GetEnumerator();
        curMovePros = property.myPros;

        PanelManager.Instance.Open(PanelName.ShowMsgPanel, property.myTextPros);
    }

    private void Update()
    {
        if (FollowHero)
        {
            // Clearing this while following lets the next fresco start its chain from CameraMove.
            isStartFresco = false;

            if (Hero.Instance.transform.parent == null)
            {
                if (Mathf.Abs(transform.position.x - heroTF.position.x) > 0.1f ||
               Mathf.Abs(transform.position.y - heroTF.position.y) > 0.1f)
                {
                    // Moves a fraction speed of the remaining distance each frame toward a point
                    // 0.56 above the hero, keeping the camera's z. With speed 0.1 and a gap of 10
                    // units, it moves 1 unit this frame.
                    transform.position = Vector3.Lerp(transform.position, new Vector3(heroTF.position.x, heroTF.position.y + 0.56f, transform.position.z), speed);
                }
            }
            else if (Mathf.Abs(transform.position.x - heroTF.position.x) > 0.1f ||
               Mathf.Abs(transform.position.y - heroTF.position.y) > 0.1f)
            {
                transform.position = Vector3.Lerp(transform.position, new Vector3(heroTF.position.x, heroTF.position.y + 0.56f, transform.position.z), speed);
            }
        }
        else
        {
            // During the office door move or after the hero dies, the camera stays where it is.
            if (isClickDoor || GameMainData.heroDead)
            {

            }
            else
            {
                CameraMove();
            }
        }
    }
    private CameraMovePros GetUnUsedNext()
    {
        CameraMovePros cameraMovePros = new CameraMovePros();
        if (moveProsEnum != null)
        {
            if (moveProsEnum.MoveNext())
            {
                cameraMovePros = (CameraMovePros)moveProsEnum.Current;
            }
            else
            {
                moveProsEnum.Reset();
                GetUnUsedNext();
            }
        }

        // When the enumerator runs out, it is reset and the recursive call advances it to the
        // first element. Its return value is dropped, but Current now holds that element, and the
        // id-0 check on the fresh default value picks it up.
        return cameraMovePros.id == 0 ? (CameraMovePros)moveProsEnum.Current : cameraMovePros;
    }

    private void CameraMove()
    {
        // The flag makes Update start the chain only once; each later step comes from the Wait
        // coroutine, not from Update.
        if (!isStartFresco)
        {
            Hero.Instance.FreezeAct(true);
            isStartFresco = true;

            CameraMovePros cp = GetUnUsedNext();
            transform.DOMove(cp.point, cp.moveTime).OnComplete(() =>
            {
                // A true second argument marks the last point, whose id equals curMovePros.Length.
                StartCoroutine(Wait(cp.moveWaitTime, cp.id == curMovePros.Length));
            });
        }
    }

    private IEnumerator Wait(float time, bool isEnd = false)
    {
        yield return new WaitForSeconds(time);

        // After the last point, control returns to the hero and the on-screen buttons are shown
        // again.
        if (isEnd)
        {
            FollowHero = true;
            Hero.Instance.FreezeAct(false);
            FindObjectOfType<HeroCtrlPanel>().VisibleControlBtns(true);
        }
        else
        {
            CameraMovePros cp = GetUnUsedNext();
            transform.DOMove(cp.point, cp.moveTime).OnComplete(() =>
            {
                StartCoroutine(Wait(cp.moveWaitTime, cp.id == curMovePros.Length));
            });
        }
    }

    /// <summary>
    /// Zeroes the hero's axis, jump and force inputs so the hero does not keep moving while frozen.
    /// isClickDoor stops Update from starting a fresco tour meanwhile.
    /// </summary>
    public void MoveOfficeDoor(Vector3 recordPos, float cameraEndWaitTime, float cameraEndBackTime)
    {
        FollowHero = false;
        isClickDoor = true;
        Hero.Instance.FreezeAct(true);
        Hero.Instance.inputCtrller.XAxis = 0;
        Hero.Instance.inputCtrller.Jump = false;
        Hero.Instance.onceAddForce = false;
        FindObjectOfType<HeroCtrlPanel>().isMoveDown = false;

        StartCoroutine(MovePos(recordPos, cameraEndWaitTime, cameraEndBackTime));
    }

    private IEnumerator MovePos(Vector3 recordPos, float cameraEndWaitTime, float cameraEndBackTime)
    {
        yield return new WaitForSeconds(cameraEndWaitTime);
        Tweener tw = this.transform.DOMove(recordPos, cameraEndBackTime);
        tw.SetEase(Ease.Linear);
        // Input, buttons, following and isClickDoor are all restored only when the tween
        // completes.
        tw.OnComplete(() =>
        {
            Hero.Instance.FreezeAct(false);
            FindObjectOfType<HeroCtrlPanel>().VisibleControlBtns(true);
            FollowHero = true;
            isClickDoor = false;
        });
    }

}
