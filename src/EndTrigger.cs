/*
 * When a Player-tagged collider enters, opens EndNoticePanel and stops game time by setting
 * timeScale to 0.
 */
using UnityEngine;

public class EndTrigger : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            BaseManager<PanelManager>.Instance.Open(PanelName.EndNoticePanel);
            Time.timeScale = 0;
        }
    }
}
