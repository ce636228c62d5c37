/*
 * Static progress flags shared process-wide and kept until reassigned. Here roomLightState starts
 * at -1, whereas GameData starts it at 0.
 */
using UnityEngine;
using DragonBones;

public partial class GameMainData
{
    public static bool isGetNecklace = false;       //记录主角是否获得项链
    public static int curLightedTorchCount = 0;    //记录已经点亮的火炬个数
    public static string  curLightIndexs = string.Empty;//记录最后三盏灯的光源索引，追加方式
    public static bool needShowThing = false;       //记录项链上是否显示项链提示特效
    public static int roomLightState = -1;          //记录场景光状态切换
    public static float lastSavedLightRadius = 0f;  //记录场景超出光圈形成过渡效果
    public static bool areadyShowedFirstBubble = false;//记录是否已显示过第一个气泡

    public static bool heroDead = false;
}
