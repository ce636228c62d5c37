/*
 * Interactive torch. While it is unlit, Interact subscribes LightOn to the TORCH_ON event and
 * NonInteract unsubscribes. On broadcast, LightOn fades in the fire and light effects and counts
 * the torch in GameMainData. It also widens the dark effect around it, enlarges its collider, and
 * records and starts any linked fresco. LightingOn shows the lit look directly, without counting.
 * Once burning, CanInteract returns false and raises onMoveSave when the hero is within 2 units.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class Torch : MonoBehaviour, IInteractive
{
    [Header("火把id，和地图对应")]
    public int curTorchIndex;
    public ThingManager.壁画 PictureType;

    [Header("火炬对应强弱")]
    public int lightRadius = 150;

    [Header("火炬淡入时间")]
    public float lightRadiusFadeTime = 10f;

    public bool IsBurining { get; set; }
    private Vector2 bigSize = new Vector2(26, 26);
    private Vector2 smallSize = new Vector2(2, 2);
    private BoxCollider2D box;
    private InteractionManager manager;

    public UnityAction onHeroLight;
    public UnityAction onMoveSave;

    void Awake()
    {
        box = GetComponent<BoxCollider2D>();
        // The collider stays small while unlit and grows to bigSize once lit.
        box.size = smallSize;

        Transform tra = transform.GetChild(0);
        if (tra != null)
        {
            // Ensures the first child carries an EffectControl component.
            EffectControl effectControl = tra.GetComponent<EffectControl>();
            if (effectControl == null)
            {
                effectControl = tra.gameObject.AddComponent<EffectControl>();
            }
        }

    }

    void LightOn()
    {
        EventCenter.Broadcast(EventType.TORCH_ON_END);

        // 设置火把环绕粒子
        onHeroLight?.Invoke();

        // Counts each torch once. Lighting torch 3 after index string "1|" gives "1|3|" and raises
        // the count by one.
        if (!IsBurining)
        {
            GameMainData.curLightedTorchCount++;
            GameMainData.curLightIndexs += curTorchIndex + "|";
            DarkEffect.Instance.ChangeItemTarget(transform, lightRadius, lightRadiusFadeTime);
        }

        IsBurining = true;

        if (transform.Find("torch_fire") != null)
        {
            EffectControl effectControl = transform.Find("torch_fire").GetComponent<EffectControl>();
            if (effectControl != null)
            {
                // The start alpha is zeroed before activation so StartChange can fade it in. Fire
                // targets alpha 1, while the light targets its original alpha c.a.
                Color c = effectControl.GetComponent<ParticleSystem>().startColor;
                effectControl.GetComponent<ParticleSystem>().startColor = new Color(c.r, c.g, c.b, 0);
                effectControl.gameObject.SetActive(true);
                effectControl.StartChange(1, 5);
            }
        }
        if (transform.Find("torch_light") != null)
        {
            EffectControl effectControl = transform.Find("torch_light").GetComponent<EffectControl>();
            if (effectControl != null)
            {
                Color c = effectControl.GetComponent<ParticleSystem>().startColor;
                effectControl.GetComponent<ParticleSystem>().startColor = new Color(c.r, c.g, c.b, 0);
                effectControl.gameObject.SetActive(true);
                effectControl.StartChange(c.a, 5);
            }
        }
        box.size = bigSize;

        // A torch linked to a fresco records it as collected and broadcasts STARTPLAY_FRESCO.
        if (PictureType != ThingManager.壁画.None)
        {
            ArchiveManager.SetThing(ThingManager.MySaveType.壁画, (int)PictureType);
            EventCenter.Broadcast(EventType.STARTPLAY_FRESCO);
        }
        // Unsubscribes itself so a later TORCH_ON doesn't relight it. NonInteract won't try,
        // because IsBurining is now true.
        EventCenter.RemoveListener(EventType.TORCH_ON, LightOn);
    }

    void LightOff()
    {
        // Only a burning torch fades its fire and light effects out and is marked unlit.
        if (IsBurining)
        {
            EffectControl effectControl = transform.Find("torch_fire").GetComponent<EffectControl>();
            effectControl.gameObject.SetActive(true);
            effectControl.StartChange(0, 5, 0, 5);
            IsBurining = false;

            EffectControl effectControl1 = transform.Find("torch_light").GetComponent<EffectControl>();
            effectControl1.gameObject.SetActive(true);
            effectControl1.StartChange(0, 5, 0, 5);
            IsBurining = false;
        }
    }

    public void LightingOn()
    {
        // Unlike LightOn, this leaves GameMainData counters and fresco records unchanged and shows
        // the effects without a fade.
        DarkEffect.Instance.ChangeItemTarget(transform, lightRadius, lightRadiusFadeTime);

        IsBurining = true;


        transform.Find("torch_fire").gameObject.SetActive(true);
        transform.Find("torch_light").gameObject.SetActive(true);

        box.size = bigSize;
        EventCenter.Broadcast(EventType.BUBBLE_HIDE);
    }

    public bool CanInteract(InteractionManager manager)
    {
        if (IsBurining)
        {
            // Near an already lit torch, every CanInteract call raises onMoveSave.
            if (Vector2.Distance(transform.position, Hero.Instance.transform.position) < 2)
            {
                onMoveSave?.Invoke();
            }
        }

        // 已经点燃就不触发这个事件了
        return !IsBurining;
    }

    public void Interact(InteractionManager manager)
    {
        if (!IsBurining)
        {
            EventCenter.AddListener(EventType.TORCH_ON, LightOn);
        }
    }

    public void ContinuedInteract(InteractionManager manager)
    {
    }

    public void NonInteract(InteractionManager manager)
    {
        if (!IsBurining)
        {
            EventCenter.RemoveListener(EventType.TORCH_ON, LightOn);
        }
    }

    void OnDestroy()
    {
        // Removes the callback so no TORCH_ON broadcast reaches a destroyed torch.
        EventCenter.RemoveListener(EventType.TORCH_ON, LightOn);
    }
}
