/*
 * Moves this object through an ordered loop of local points. Start numbers the points from 1 and
 * takes an array enumerator. Each leg's tween completion starts Wait, which pauses for that
 * point's moveWaitTime and then tweens to the next point. After the last point the cycle wraps to
 * the first. A Player that touches the object while the Hero is neither moving nor jumping is
 * parented to it, so it rides along. It is unparented once it moves, jumps or leaves.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class MoveOneByOne : MonoBehaviour
{
    [Header("移动点集合")]
    public CameraMovePros[] myMovePos;
    [Header("移动速度")]
    public float moveSpeed;
    private IEnumerator myMoveEunmerator;
    private Tweener moveTweener;
    void Start()
    {
        for (int i = 0; i < myMovePos.Length; i++)
        {
            // Ids start at 1, so an id of 0 can mark a default value in GetUnUsedNext.
            myMovePos[i].id = i + 1;
        }
        myMoveEunmerator = myMovePos.GetEnumerator();
        StartMove();
    }

    private void StartMove()
    {
        CameraMovePros cp = GetUnUsedNext();
        moveTweener = transform.DOLocalMove(cp.point, cp.moveTime).OnComplete(() =>
        {
            StartCoroutine(Wait(cp.moveWaitTime, cp.id == myMovePos.Length));
        });
    }

    /// <summary>
    /// Killing the current leg halts the whole loop, because each next leg is started only from the
    /// previous tween's OnComplete.
    /// </summary>
    private void StopMove()
    {
        if (moveTweener != null)
        {
            DOTween.Kill(moveTweener);
        }
    }

    private IEnumerator Wait(float time, bool isEnd = false)
    {
        yield return new WaitForSeconds(time);
        CameraMovePros cp = GetUnUsedNext();
        moveTweener = transform.DOLocalMove(cp.point, cp.moveTime).OnComplete(() =>
        {
            StartCoroutine(Wait(cp.moveWaitTime, cp.id == myMovePos.Length));
        });

    }
    private CameraMovePros GetUnUsedNext()
    {
        CameraMovePros cp = new CameraMovePros();
        if (myMoveEunmerator != null)
        {
            if (myMoveEunmerator.MoveNext())
            {
                cp = (CameraMovePros)myMoveEunmerator.Current;
            }
            else
            {
                // At the end, Reset plus the recursive call's MoveNext leaves Current on the first
                // point. The returned value is discarded, but cp keeps id 0, so the last line
                // returns Current. With three points the order is 1, 2, 3, 1, and so on.
                myMoveEunmerator.Reset();
                GetUnUsedNext();
            }
        }
        return (cp.id == 0) ? (CameraMovePros)myMoveEunmerator.Current : cp;

    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.tag == "Player")
        {
            if(!Hero.Instance.IsMoving&&!Hero.Instance.IsJumping)
            {
                // Parenting to the object carries a standing Player along with each move.
                collision.transform.SetParent(transform);
            }
            else
            {
                collision.transform.SetParent(null);
            }    
            
        }
    }
    private void OnCollisionStay2D(Collision2D collision)
    {  
        if (collision.collider.tag == "Player")
        {
            if (!Hero.Instance.IsMoving && !Hero.Instance.IsJumping)
            {
                collision.transform.SetParent(transform);
            }
            else
            {
                collision.transform.SetParent(null);
            }
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.collider.tag == "Player")
        {
            collision.transform.SetParent(null);
        }
    }
}
