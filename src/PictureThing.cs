/*
 * Picture item holding a wall icon, a picture sprite and a text. All three are set once in the
 * constructor, and the class does not derive from BaseThing.
 */
using UnityEngine;

/// <summary>
/// 图片实体
/// </summary>
public class PictureThing
{
    public Sprite Icon { get; private set; }            //矩形墙上的图片集合，根据房间切换
    public Sprite Picture { get; private set; }         //碎片图片描述
    public string PictureDis { get; private set; }      //碎片文字描述

    public PictureThing(Sprite icon, Sprite picture, string pictureDis)
    {
        Icon = icon;
        Picture = picture;
        PictureDis = pictureDis;
    }
}
