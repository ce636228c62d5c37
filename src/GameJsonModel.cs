/*
 * Serializable per-room model record: torch flag, position and scale.
 */
using System;
using UnityEngine;

//用来记录一个场景中保存模型类
[Serializable]
public class GameJsonModel{
    public bool isHasTorch;
    public Vector3 pos;//开始时为静态，只有定义初始值
    public Vector3 scale;//只有当前角色位置在该场景才会改变，并及时保存变动情况。
}
