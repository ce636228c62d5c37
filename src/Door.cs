/*
 * Door that slides up by distance to open and back down to close, driven by one reusable tween.
 * Open and Close also run a camera sequence, but only when IsOpen actually changes. In that
 * sequence the hero is frozen, the controls are hidden, and the camera moves to cameraMovePos.
 * Then CameraController.MoveOfficeDoor gets the position to return to, along with the wait and
 * return times.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class Door : MonoBehaviour
{
    [Header("开门时间")]
    [SerializeField]
    private float duration = 2f;
    [Header("上升高度")]
    [SerializeField]
    private float distance = 3f;
    [Header("机关状态发生改变时相机移动的位置")]
    public Vector3 cameraMovePos;
    [Header("相机移动的时间")]
    public float cameraMoveTime;
    [Header("相机移动完成等待的时间")]
    public float cameraEndWaitTime;
    [Header("相机移动完成回来的时间")]
    public float cameraEndBackTime;
    public bool IsOpen { get; private set; }
    private Vector3 defaultPosition;
    private Tweener tweener;
    private CameraController cameraControl;

    void Awake()
    {
        defaultPosition = transform.localPosition;
        IsOpen = false;
        cameraControl = FindObjectOfType<CameraController>();
    }

    public void Open()
    {
        if (tweener == null)
        {
            // Built on the first Open and kept alive (no auto kill) so later calls can replay it
            // in either direction. A defaultPosition y of 2 with a distance of 3 rises to 5 over
            // duration seconds, and reaching the top deactivates the door.
            tweener = DOTween.To(() => transform.localPosition, p => transform.localPosition = p, new Vector3(defaultPosition.x, defaultPosition.y + distance, defaultPosition.z), duration).SetEase(Ease.Linear)
                   .OnComplete(() =>
                   {
                       gameObject.SetActive(false);
                   }).SetAutoKill(false);
        }
        else
        {
            tweener.PlayForward();
        }

        if (!IsOpen)
        {
            EventCenter.Broadcast(EventType.AUDIO_AUTODOOR_PLAY);
            // Captured before the move so the camera can come back to where it was.
            var curPos = cameraControl.transform.position;
            Hero.Instance.FreezeAct(true);
            FindObjectOfType<HeroCtrlPanel>().VisibleControlBtns(false);
            cameraControl.transform.DOMove(cameraMovePos, cameraMoveTime).SetEase(Ease.Linear).OnComplete(() =>
            {
                cameraControl.MoveOfficeDoor(curPos, cameraEndWaitTime, cameraEndBackTime);
            });
        }
        IsOpen = true;
    }

    IEnumerator MovePos(Vector3 recordPos)
    {
        yield return new WaitForSeconds(cameraEndWaitTime);
        cameraControl.transform.DOMove(recordPos, cameraEndBackTime).OnComplete(() =>
        {
            Hero.Instance.FreezeAct(false);
            FindObjectOfType<HeroCtrlPanel>().VisibleControlBtns(true);
        });
    }

    public void Close()
    {
        // Close does nothing until the door has been opened once, because only Open creates the
        // tween.
        if (tweener != null)
        {
            // Reactivated first, because finishing the open tween deactivated the door.
            gameObject.SetActive(true);
            tweener.PlayBackwards();
            if (IsOpen)
            {

                EventCenter.Broadcast(EventType.AUDIO_AUTODOOR_PLAY);
                var curPos = cameraControl.transform.position;
                Hero.Instance.FreezeAct(true);
                FindObjectOfType<HeroCtrlPanel>().VisibleControlBtns(false);
                cameraControl.transform.DOMove(cameraMovePos, cameraMoveTime).SetEase(Ease.Linear).OnComplete(() =>
                {
                    cameraControl.MoveOfficeDoor(curPos, cameraEndWaitTime, cameraEndBackTime);
                });
            }
            IsOpen = false;
        }
    }

    private void OnDestroy()
    {
        if (tweener != null)
        {
            // Needed because auto kill is off, so DOTween would otherwise keep the tween.
            tweener.Kill();
        }
    }
}
