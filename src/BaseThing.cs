/*
 * Base item record. Subclass constructors fill Title, Icon and Description, while Type stays
 * publicly settable.
 */
using UnityEngine;


/// <summary>
/// 物品实体基类，管理物品图片及基本信息
/// </summary>
public class BaseThing
{
    //不同类型物品
    public enum ThingType
    {
        Picture,
        Story,
        Jewel
    }

    //赋值，仅暴露读取权限给外部
    public ThingType Type { get; set; }
    public string Title { get; protected set; }              //标题
    public Sprite Icon { get; protected set; }               //物品图片
    public string Description { get; protected set; }       //更详细描述
}
