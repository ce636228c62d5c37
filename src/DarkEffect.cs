using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 黑暗效果：场景按光状态变暗，主角和点亮的火炬周围留出光圈，每帧把数值写进遮罩材质
/// </summary>
public class DarkEffect : MonoBehaviour
{
    private static DarkEffect instance;
    public static DarkEffect Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<DarkEffect>();
            }
            return instance;
        }
    }

    [Header("主角光圈半径")]
    public float heroRadius = 100;
    [Header("每块能量石增加的光圈")]
    public float energyRadius = 20;

    /// <summary>
    /// 一个发光物体：光圈在 fadeTime 内长到目标大小
    /// </summary>
    class LightItem
    {
        public Transform target;
        public float radius;
        public float targetRadius;
        public float speed;
    }

    private List<LightItem> items = new List<LightItem>();
    private float darkness;
    private Material darkMaterial;

    void Awake()
    {
        darkMaterial = GetComponent<SpriteRenderer>().material;
    }

    /// <summary>
    /// 设置黑暗程度（0 为不暗）
    /// </summary>
    public void EnableColor(float value)
    {
        darkness = value;
    }

    /// <summary>
    /// 添加或更新一个发光物体
    /// </summary>
    public void ChangeItemTarget(Transform target, int radius, float fadeTime)
    {
        LightItem item = items.Find(i => i.target == target);
        if (item == null)
        {
            item = new LightItem { target = target };
            items.Add(item);
        }
        item.targetRadius = radius;
        item.speed = fadeTime > 0 ? Mathf.Abs(radius - item.radius) / fadeTime : float.MaxValue;
    }

    /// <summary>
    /// 房间卸载前移除其中的发光物体
    /// </summary>
    public void RemoveUnLoadItem(Transform target)
    {
        items.RemoveAll(i => i.target == target);
    }

    /// <summary>
    /// 拾取能量石，主角光圈变大；增加的部分记在 lastSavedLightRadius 里随存档保存
    /// </summary>
    public void OnAddEnergy()
    {
        GameMainData.lastSavedLightRadius += energyRadius;
    }

    void Update()
    {
        darkMaterial.SetFloat("_Darkness", darkness);
        Vector3 heroPos = Hero.Instance.transform.position;
        darkMaterial.SetVector("_HeroLight", new Vector4(heroPos.x, heroPos.y, heroRadius + GameMainData.lastSavedLightRadius, 0));
        darkMaterial.SetFloat("_ItemCount", items.Count);
        for (int i = 0; i < items.Count; i++)
        {
            LightItem item = items[i];
            item.radius = Mathf.MoveTowards(item.radius, item.targetRadius, item.speed * Time.deltaTime);
            Vector3 pos = item.target.position;
            darkMaterial.SetVector("_Item" + i, new Vector4(pos.x, pos.y, item.radius, 0));
        }
    }
}
