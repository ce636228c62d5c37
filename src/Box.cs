/*
 * Keeps a box from tipping past 20 degrees either way, and hands its transform to
 * saveLocalPosition when the box is destroyed.
 */
using UnityEngine;

public class Box : MonoBehaviour
{
    public delegate void SaveLocalPosition(Transform tf);
    public SaveLocalPosition saveLocalPosition;

    void Update()
    {
        // eulerAngles.z comes back between 0 and 360, so 30 is clamped to 20, 300 (a tilt of -60)
        // is clamped to -20, and 345 stays as it is.
        float rotZ = transform.localRotation.eulerAngles.z % 360;
        if ((rotZ > 20) && (rotZ <= 180))
        {
            transform.localRotation = Quaternion.Euler(0, 0, 20);
        }
        else if ((rotZ > 180) && (rotZ < 340))
        {
            transform.localRotation = Quaternion.Euler(0, 0, -20);
        }
        else if ((rotZ < -20) && (rotZ > -180))
        {
            transform.localRotation = Quaternion.Euler(0, 0, -20);
        }
        else if ((rotZ <= -180) && (rotZ > -340))
        {
            transform.localRotation = Quaternion.Euler(0, 0, 20);
        }
    }

    private void OnDestroy()
    {
        if (saveLocalPosition != null)
        {
            saveLocalPosition(transform);
        }
    }
}
