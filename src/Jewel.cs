using UnityEngine;

/// <summary>
/// 收集面板里的宝石，记录出现动画是否已播放
/// </summary>
public class Jewel : MonoBehaviour
{
    public bool hasPlayed;
}
