/*
 * A click on this panel's object loads the start scene through PanelManager.
 */
using UnityEngine;

public class EndNoticePanel : PanelBase
{
    private void Start()
    {
        EventTriggerListener.Get(gameObject).onClick = (GameObject go) =>
        {
            PanelManager.Instance.ChangeToStartScene();
        };
    }
}
