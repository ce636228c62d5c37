/*
 * Jewel item: the constructor tags it as Jewel and stores an index beside the shared fields.
 */
using UnityEngine;

/// <summary>
/// 宝石实体
/// </summary>
public class JewelThing : BaseThing
{
    public int Index { get; private set; }

    public JewelThing(int index, string title, Sprite icon, string description)
    {
        Type = ThingType.Jewel;
        Index = index;
        Title = title;
        Icon = icon;
        Description = description;
    }
}
