using System;
using UnityEngine;
using DG.Tweening;

public enum TransType
{
    Position,
    Rotation,
    Scale,
}

/// <summary>开启石门的方式
/// </summary>
public enum StoneDoorType
{
    /// <summary>
    /// None is the default value, so a door stays shut unless a type is set.
    /// </summary>
    None,//不开启
    Yellow,//黄色亮灯时开启
    Red,//红色亮灯时开启
}

/// <summary>石门状态
/// </summary>
public enum StoneDoorState
{
    /// <summary>
    /// Closed is listed first so it is the default value; the states run in this order as a door
    /// opens.
    /// </summary>
    Closed,//关闭
    Opening,//正在开启
    Opened,//已开启
}

/// <summary>第一战的特定名为的UI Panel名
/// </summary>
public enum PanelName
{
    OptionPanel,
    CollectNoticePanel,
    SettingsPanel,
    CollectPanel,
    MapPanel,
    EndNoticePanel,
    GameOverPanel,
    ShowMsgPanel,
    ReadingaArchivePanel,
    GameStartPanel,
}

public enum WeaponType {
    /// <summary>
    /// Numbering starts at 1, so an unset WeaponType field holds 0, which matches no named weapon.
    /// </summary>
    SWORD = 1,
}

/// <summary>文字
/// </summary>
[Serializable]
public struct WaitText
{
    /// <summary>序号
    /// </summary>
    [Header("从1开始")]
    [HideInInspector]
    public int id;

    /// <summary>等待完成后要执行的文字
    /// </summary>
    [Header("文字(如果文字为空那么显示该文字时仅处理等待时间，淡入淡出时间也没用)")]
    public string desMsg;

    /// <summary>等待的时间
    /// </summary>
    [Header("等待时间")]
    public float waitTime;
}

public enum SingleTriggerType
{
    END,    //通关后所有结束的结局状态
}
