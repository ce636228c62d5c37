using UnityEngine;

/// <summary>
/// 要加载房间的管理器
/// </summary>
public class RoomToLoadManager : BaseManager<RoomToLoadManager>
{

}
