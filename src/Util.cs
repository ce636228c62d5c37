/*
 * Extension helpers for Button press feedback and for setting one Transform property.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public static class Util{
    /// <summary>
    /// 给UI添加缩放效果
    /// </summary>
    /// <param name="button"></param>
    public static void AddScaleEffect(this Button button)
    {
        // The scale is captured once, so the button returns to its scale at setup time, such as
        // (1,1,1) after pressing to (0.9,0.9,0.9).
        Vector3 defaultScale = button.transform.localScale;
        EventTriggerListener.Get(button.gameObject).onDown += (GameObject go) => {
            EventCenter.Broadcast(EventType.AUDIO_BUTTON_CLICK);
            // SetUpdate(true) ignores Time.timeScale, so the effect still plays while the game is
            // paused.
            button.transform.DOScale(defaultScale * 0.9f, 0.1f).SetUpdate(true);
        };
        EventTriggerListener.Get(button.gameObject).onUp += (GameObject go) => {
            button.transform.DOScale(defaultScale, 0.1f).SetUpdate(true);
        };
    }
    /// <summary>
    /// 快速改变Transform
    /// </summary>
    /// <param name="target">目标对象</param>
    /// <param name="targetValue">目标值</param>
    /// <param name="transType">类型</param>
    public static void SetTransform(this Transform target, Vector3 targetValue, TransType transType)
    {
        switch (transType)
        {
            case TransType.Position:
                // Position and Rotation use world space, while Scale is local.
                target.position = targetValue;
                break;
            case TransType.Rotation:
                target.eulerAngles = targetValue;
                break;
            case TransType.Scale:
                target.localScale = targetValue;
                break;
            default:
                break;
        }
    }
}
