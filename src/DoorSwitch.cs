/*
 * Pressure plate for a Door. A Player or Box entering shows onSprite and opens or closes the door
 * as doorState says. Leaving shows offSprite but leaves the door as it is.
 */
using UnityEngine;

public class DoorSwitch : MonoBehaviour
{
    [Header("按钮对应的门状态，选择打开则踩下该按钮为打开")]
    public DoorState doorState;
    public Door door;
    public Sprite onSprite;
    public Sprite offSprite;
    SpriteRenderer sp;
    bool isPlayerStay;
    bool isBoxStay;
    bool meIsOpen;
    /// <summary>
    /// The setter swaps the sprite, so it needs sp to have been set in Awake.
    /// </summary>
    public bool MeIsOpen { get => meIsOpen; private set {
            meIsOpen = value;
            if (value)
            {
                sp.sprite = onSprite;
            }
            else
            {
                sp.sprite = offSprite;
            }
        } }

    void Awake()
    {
        sp = GetComponent<SpriteRenderer>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        //当角色或方块与开关接触时，若门状态为开，则打开门
        switch (collision.tag)
        {
            case "Player":
            case "Box":
                MeIsOpen = true;
                // Every entry calls the door again; Door itself runs its camera sequence only when
                // its state changes.
                switch (doorState)
                {
                    case DoorState.open:
                        door.Open();
                        break;
                    case DoorState.close:
                        door.Close();
                        break;
                    default:
                        break;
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
            case "Box":
                MeIsOpen=false;
                break;
            default:
                break;
        }
    }
}
