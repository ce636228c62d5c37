/*
 * Holds the sibling Bat disabled until Triggering, which enables it, starts its move animation and
 * its dive, then deactivates this trigger so it fires once.
 */
using UnityEngine;

public class BatTrigger : MonoBehaviour, ITrigger
{
    void Awake()
    {
        transform.parent.Find("Bat").GetComponent<Bat>().enabled = false;
    }
    public void Triggering(Collider2D collision)
    {
        transform.parent.Find("Bat").GetComponent<Bat>().enabled = true;
        transform.parent.Find("Bat").GetComponent<Bat>().dbAnimCom.animation.FadeIn("move", .2f, 0);
        transform.parent.Find("Bat").GetComponent<Bat>().Attack();
        gameObject.SetActive(false);
    }

    public void NonTriggering(Collider2D collision)
    {

    }
}
