/*
 * Serializable inspector structs: move points with timing for MoveOneByOne, fresco text timing and
 * messages for ShowMsgPanel, and light radius levels.
 */
using System;
using UnityEngine;

/// <summary>
/// 照片移动的参数
/// </summary>
[Serializable]
public struct CameraMovePros
{
    /// <summary>
    /// Assigned as 1 to N at runtime; 0 means unset.
    /// </summary>
    [Header("位移Id(从1开始)")]
    [HideInInspector]
    public int id;
    [Header("目标位置")]
    public Vector3 point;
    [Header("移动到目标位置所需时间")]
    public float moveTime;
    [Header("移动到目标位置后的等待时间")]
    public float moveWaitTime;
}

[Serializable]
public struct FrescoProperty
{
    [Header("壁画文字属性")]
    public FrescoTextProperty myTextPros;
    [Header("壁画摄像机位移点集合（运行时不可增加或修改）")]
    public CameraMovePros[] myPros;
}

[Serializable]
public struct FrescoTextProperty
{
    [Header("淡入时间")]
    public float fadeInTime;
    [Header("淡出时间")]
    public float fadeOutTime;
    /// <summary>
    /// ShowMsgPanel renumbers these from 1 and treats the entry whose id equals the array length as
    /// the last.
    /// </summary>
    [Header("描述文字和等待时间")]
    public WaitText[] waitTexts;
}
/// <summary>
/// 光照强度等级
/// </summary>
[Serializable]
public struct LightRadiusLevel
{
    [Header("等级")]
    public int level;
    [Header("对应强弱")]
    public int radius;
    [Header("淡入时间")]
    public float fadeTime;
}
