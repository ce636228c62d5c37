using UnityEngine;

/// <summary>
/// 剑
/// </summary>
public class Sword : MonoBehaviour
{
}
