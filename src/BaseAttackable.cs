using UnityEngine;

public abstract class BaseAttackable : MonoBehaviour
{
    protected bool CanBeAttack { get; private set; }

    private bool hasAttacked;

    /// <summary>
    /// Hits count only while the hero is mid-attack when the "Attack" collider enters.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision != null)
        {
            if (collision.tag == "Attack")
            {
                if (Hero.Instance.IsAttacking)
                {
                    CanBeAttack = true;
                    hasAttacked = true;
                    OnHeroAttack();
                }
            }
        }
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision != null)
        {
            if (collision.tag == "Attack")
            {
                if (Hero.Instance.IsAttacking)
                {
                    // Ents objects also take a hit from an attack that starts while the collider
                    // is already overlapping, but only once for the whole life of the object, and
                    // not after a hit on entering.
                    if (GetComponent<Ents>() != null && !hasAttacked)
                    {
                        hasAttacked = true;
                        OnHeroAttack();
                    }
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision != null)
        {
            if (collision.tag == "Attack")
            {
                CanBeAttack = false;
            }
        }
    }

    protected abstract void OnHeroAttack();
}
