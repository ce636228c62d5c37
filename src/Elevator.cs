/*
 * Platform moving between StartPoint and EndPoint at a constant speed, with wheel animations and
 * audio events running while it moves. Down and Up each replace any running tween, and a Box hit
 * from below stops the platform where it is.
 */
using UnityEngine;
using DG.Tweening;

public class Elevator : MonoBehaviour
{
    [Header("降落时间")]
    [SerializeField]
    private float duration = 3f;
    public Transform StartPoint;
    public Transform EndPoint;
    public Animator foregroundWheel;
    public Animator backgroundWheel;
    float distance;
    Tweener tweener;
    bool isMoving;

    void Awake()
    {
        // Full travel distance, used to scale each move's duration by the distance left.
        distance = StartPoint.position.y - EndPoint.position.y;
        // An animator speed of 0 freezes the wheels until a move starts.
        foregroundWheel.speed = backgroundWheel.speed = 0;
    }

    public void Down()
    {
        // The tween is null after a Box has stopped the lift, hence the check.
        if (tweener != null)
        {
            tweener.Kill();
        }
        EventCenter.Broadcast(EventType.AUDIO_ELEVATOR_PLAY);
        isMoving = true;
        foregroundWheel.speed = backgroundWheel.speed = 1;
        foregroundWheel.SetBool("isPlayBack", false);
        backgroundWheel.SetBool("isPlayBack", false);
        // Duration is the share of full travel still to go. With StartPoint y 10, EndPoint y 4 and
        // a duration of 3, Down from y 7 takes (7-4)/6*3 = 1.5 s, and Up from there also takes 1.5
        // s.
        tweener = transform.DOMoveY(EndPoint.position.y, (transform.position.y - EndPoint.position.y) / distance * duration).SetEase(Ease.Linear).OnComplete(() =>
        {
            EventCenter.Broadcast(EventType.AUDIO_ELEVATOR_STOP);
            foregroundWheel.speed = backgroundWheel.speed = 0;
            isMoving = false;
        });
    }

    public void Up()
    {
        if (tweener != null)
        {
            tweener.Kill();
        }
        EventCenter.Broadcast(EventType.AUDIO_ELEVATOR_PLAY);
        isMoving = true;
        foregroundWheel.speed = backgroundWheel.speed = 1;
        foregroundWheel.SetBool("isPlayBack", true);
        backgroundWheel.SetBool("isPlayBack", true);
        tweener = transform.DOMoveY(StartPoint.position.y, (StartPoint.position.y - transform.position.y) / distance * duration).SetEase(Ease.Linear).OnComplete(() =>
        {
            EventCenter.Broadcast(EventType.AUDIO_ELEVATOR_STOP);
            foregroundWheel.speed = backgroundWheel.speed = 0;
            isMoving = false;
        });
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (isMoving)
        {
            if (collision.transform.position.y < transform.position.y)
            {
                if (collision.gameObject.tag == "Box")
                {
                    tweener.Kill();
                    tweener = null;
                }
            }
        }
    }
}
