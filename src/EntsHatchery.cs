/*
 * Born activates the EntsTf object; EntsSwitch calls it when first pressed.
 */
using UnityEngine;

/// <summary>
/// 恩兹孵化
/// </summary>
public class EntsHatchery : MonoBehaviour
{
    public Transform EntsTf;

    public void Born()
    {
        EntsTf.gameObject.SetActive(true);
    }
}
