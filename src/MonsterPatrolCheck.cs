/*
 * Ents adds this at runtime to its scout box. When the player enters and is within 0.7 units
 * vertically, it flags the parent Ents as chasing.
 */
using UnityEngine;

/// <summary>
/// 怪兽巡逻检测
/// </summary>
public class MonsterPatrolCheck : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == TagManager.PLAYER)
        {
            if (Mathf.Abs(transform.position.y - collision.transform.position.y) < 0.7f)
            {
                // If the parent has no Ents component, the null check below skips it.
                Ents ents = transform.parent.GetComponent<Ents>();
                if (ents != null)
                {
                    ents.isChasing = true; // 巡逻者发现玩家
                }
            }
        }
    }
}
