/*
 * Fades its sprite out when triggered and back in when no longer triggered, tweening the material
 * alpha over duration seconds with DOTween.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 隐藏通道
/// </summary>
public class HiddenPassageway : MonoBehaviour, ITrigger
{
    [Header("动画时长(秒)")]
    [SerializeField] private float duration = 1;
    private SpriteRenderer renderer;
    private void Awake()
    {
        renderer = GetComponent<SpriteRenderer>();
    }
    public void NonTriggering(Collider2D collision)
    {
        // Each tween starts from the current alpha, so reversing mid-fade continues from there;
        // RGB is always set to white.
        DOTween.To(() => { return renderer.material.color.a; }, (a) => { renderer.material.color = new Color(1, 1, 1, a); }, 1, duration);
    }

    public void Triggering(Collider2D collision)
    {
        DOTween.To(() => { return renderer.material.color.a; }, (a) => { renderer.material.color = new Color(1, 1, 1, a); }, 0, duration);
    }
}
