/*
 * One-shot switch. The first Player- or Box-tagged collider to enter its trigger turns it on.
 * Turning on swaps to onSprite, raises onSwitchChange and activates the linked EntsHatchery. While
 * on, further entries are ignored, and nothing in this class turns it off again.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 恩兹按钮
/// </summary>
public class EntsSwitch : MonoBehaviour
{
    public EntsHatchery entsHatchery;
    public Sprite onSprite;
    public Sprite offSprite;
    #region 状态
    private bool _status;
    public bool Status
    {
        get
        {
            return _status;
        }
        set
        {
            // Every assignment swaps the sprite and raises the event, even when the value is
            // unchanged.
            _status = value;
            if (value)
            {
                GetComponent<SpriteRenderer>().sprite = onSprite;
            }
            else
            {
                GetComponent<SpriteRenderer>().sprite = offSprite;
            }
            onSwitchChange?.Invoke(value);
        }
    } 
    #endregion

    #region 事件
    public UnityAction<bool> onSwitchChange; // 开关改变事件 
    #endregion

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only the first entry counts, so the hatchery's Born runs once per switch.
        if (Status == false)
        {
            switch (collision.tag)
            {
                case "Player":
                case "Box":
                    Status = true;
                    entsHatchery.Born();
                    break;
                default:
                    break;
            }
        }
    }
}
