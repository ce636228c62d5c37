using UnityEngine;

/// <summary>
/// 点火交互管理器（IInteractiveFire 的交互方）
/// </summary>
public class InteractionFireManager : MonoBehaviour
{
}
