/*
 * When a Player-tagged collider enters a trigger of type END, it opens the end notice panel and
 * pauses the game by setting Time.timeScale to 0. Other trigger types do nothing.
 */
using UnityEngine;

public class SingleTrigger : MonoBehaviour
{
    public SingleTriggerType triggerType;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        switch (triggerType)
        {
            case SingleTriggerType.END:
                {
                    if (collision.tag == TagManager.PLAYER)
                    {
                        PanelManager.Instance.Open(PanelName.EndNoticePanel);
                        // Time stays frozen until other code restores timeScale.
                        Time.timeScale = 0;
                    }          
                }
                break;
            default:
                break;
        }
    }
}
