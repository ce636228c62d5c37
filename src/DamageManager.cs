/*
 * Enter, stay and exit contact with colliders tagged Damage is forwarded to their IDamage
 * component as start, continued and stop calls, with this manager as the argument, but only while
 * the hero singleton is not attacking.
 */
using UnityEngine;

public class DamageManager : MonoBehaviour
{
    public bool CanDamage { get; private set; }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Damage" && !Hero.Instance.IsAttacking)
        {
            collision.GetComponent<IDamage>().StartDamage(this);
        }
    }


    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "Damage" && !Hero.Instance.IsAttacking)
        {
            collision.GetComponent<IDamage>().ContinuedDamage(this);
        }
    }


    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Damage" && !Hero.Instance.IsAttacking)
        {
            collision.GetComponent<IDamage>().StopDamage(this);
        }
    }

}
