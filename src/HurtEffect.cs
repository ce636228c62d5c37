/*
 * Blinks the attached Image's alpha between 0 and 1 while the object is active; Stop fades the
 * image out and then deactivates it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HurtEffect : MonoBehaviour
{
    private Image image;
    [SerializeField]
    [Header("渐隐动画时间")]
    private float duration =1;

    private Tweener tweener;

    void Awake()
    {
        image = GetComponent<Image>();
    }

    void OnEnable() {
        image.color = new Color(1, 1, 1, 0);
        tweener=  image.DOFade(1, duration).SetLoops(-1,LoopType.Yoyo);
    }

    void OnDisable() {
        tweener.Kill();
    }


    public void Stop() {
        tweener.Kill();
      // Fade time scales with the current alpha: alpha 0.4 and duration 1 give 0.4 s.
      tweener= image.DOFade(0, image.color.a * duration).OnComplete(()=> {
          gameObject.SetActive(false);
      });
    }
}
