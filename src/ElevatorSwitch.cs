/*
 * Switch that lowers an Elevator while a Player or Box rests on it and raises it when neither
 * does. Player and Box are tracked by separate flags, so one leaving while the other stays does
 * not call Up. A second arrival while the switch is on does not call Down again.
 */
using UnityEngine;

public class ElevatorSwitch : MonoBehaviour
{
    public Elevator elevator;
    public Sprite onSprite;
    public Sprite offSprite;
    bool isPlayerStay;
    bool isBoxStay;
    bool _status;
    public bool Status { get => _status;
        // The sprite follows the state, and GetComponent runs on each set.
        set { 
            _status = value;
            if (value)
            {
                GetComponent<SpriteRenderer>().sprite = onSprite;
            }
            else
            {
                GetComponent<SpriteRenderer>().sprite = offSprite;
            }
        } }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        switch (collision.tag)
        {
            case "Player":
                isPlayerStay = true;
                // Status false means the elevator was last sent Up, so only then is Down needed.
                if (!Status)
                {
                    if (isPlayerStay || isBoxStay)
                    {
                        Status = true;
                        elevator.Down();
                    }
                }
                break;
            case "Box":
                isBoxStay = true;
                if (!Status)
                {
                    if (isPlayerStay || isBoxStay)
                    {
                        Status = true;
                        elevator.Down();
                    }
                }
                break;
            default:
                break;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        switch (collision.tag)
        {
            case "Player":
                isPlayerStay = false;
                if (Status)
                {
                    // For example, placing a box calls Down. The player stepping on and off keeps
                    // isBoxStay true, so there is no Up. The box leaving then calls Up.
                    if (!isPlayerStay && !isBoxStay)
                    {
                        Status = false;
                        elevator.Up();
                    }
                }
                break;
            case "Box":
                isBoxStay = false;
                if (Status)
                {
                    if (!isPlayerStay && !isBoxStay)
                    {
                        Status = false;
                        elevator.Up();
                    }
                }
                break;
            default:
                break;
        }
    }
}
